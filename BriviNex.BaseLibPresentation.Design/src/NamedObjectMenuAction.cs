using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Interaction;
using BriviNex.BaseLib.Presentation.Design.Controls.LiveBinding;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// A menu action for a named object: its display name is the format filled with the object name, and is formatted
    /// again whenever the name changes.
    /// </summary>
    internal class NamedObjectMenuAction : MenuAction
    {
        /// <summary>
        /// Creates the action; the object name may be null.
        /// </summary>
        public NamedObjectMenuAction([NotNull, LocalizationRequired] string displayNameTextFormat, [CanBeNull] string objectName)
            : base(string.Format(CultureInfo.CurrentCulture, displayNameTextFormat, objectName))
        {
            _displayNameTextFormat = displayNameTextFormat;
            _objectName = objectName;
            PropertyChanged += NamedObjectMenuAction_PropertyChanged;
        }

        /// <summary>
        /// The name of the object the action is for; may be null.
        /// </summary>
        [CanBeNull]
        public string ObjectName
        {
            get => _objectName;
            set
            {
                _objectName = value;
                DisplayName = string.Format(CultureInfo.CurrentCulture, _displayNameTextFormat, value);
            }
        }

        /// <summary>
        /// Raised when <see cref="MenuAction.Checked"/> changes.
        /// </summary>
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Keeps a monitor that keeps the action's state in step with an outside source, for as long as the action lives.
        /// </summary>
        public void AddChangedMonitoring([NotNull] IChangedMonitoring monitoring)
        {
            _changedMonitorings.Add(monitoring);
        }

        private void NamedObjectMenuAction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Checked))
                CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        [NotNull]
        private readonly string _displayNameTextFormat;

        [CanBeNull]
        private string _objectName;

        [NotNull, ItemNotNull]
        private readonly List<IChangedMonitoring> _changedMonitorings = new List<IChangedMonitoring>();
    }
}
