using System;
using System.Collections.Generic;
using System.Globalization;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;

namespace BriviNex.BaseLib.Presentation.Design.LiveBinding
{
    /// <summary>
    /// The "online design" state of the binding extenders: which extenders, of which document, run in the designer.
    /// </summary>
    internal sealed class LiveBindingDesignInstances
    {
        private LiveBindingDesignInstances()
        {
        }

        /// <summary>
        /// The one instance.
        /// </summary>
        [NotNull]
        public static LiveBindingDesignInstances Current { get; } = new LiveBindingDesignInstances();

        /// <summary>
        /// Raised after the online state of an extender changed.
        /// </summary>
        public event EventHandler<EventArgs> OnlineChanged;

        /// <summary>
        /// Whether the named extender is online.
        /// </summary>
        public bool IsOnline([CanBeNull] string extenderName)
        {
            return extenderName != null && _onlineRoots.ContainsKey(extenderName);
        }

        /// <summary>
        /// Whether the named extender is online for the document of the selected item (any document when it is null).
        /// </summary>
        public bool IsOnlineInDocumentOf([CanBeNull] string extenderName, [CanBeNull] ModelItem selectedItem)
        {
            return extenderName != null && _onlineRoots.TryGetValue(extenderName, out ModelItem root) &&
                   (selectedItem == null || ReferenceEquals(selectedItem.Root, root));
        }

        /// <summary>
        /// Switches the named extender of the document online (its design instances are prepared, so it must be found
        /// there) or offline, and raises <see cref="OnlineChanged"/>. With no name, nothing is switched on and every
        /// extender is switched off.
        /// </summary>
        public void SetOnline([NotNull] ModelItem rootModelItem, bool online, [CanBeNull] string extenderName,
            [CanBeNull] ModelItem primarySelection)
        {
            if (online)
            {
                if (string.IsNullOrEmpty(extenderName) ||
                    !(ComponentModelDesignInstances.Current.PrepareForObject(rootModelItem, extenderName) is BindingExtender))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                        Resource1.BindingExtenderNotFoundTextFormat, extenderName ?? Resource1.NoExtenderText));
                }
                _onlineRoots[extenderName] = rootModelItem.Root ?? rootModelItem;
            }
            else
            {
                if (extenderName == null)
                    _onlineRoots.Clear();
                else
                    _onlineRoots.Remove(extenderName);
                ComponentModelDesignInstances.Current.ResetWithoutException();
            }
            OnlineChanged?.Invoke(this, EventArgs.Empty);
        }

        [NotNull]
        private readonly Dictionary<string, ModelItem> _onlineRoots = new Dictionary<string, ModelItem>(StringComparer.Ordinal);
    }
}
