using System;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.LiveBinding;

namespace BriviNex.BaseLib.Presentation.Design.Controls.LiveBinding
{
    /// <summary>
    /// Keeps the check mark of an "online design" menu action in step with the online state of its extender.
    /// </summary>
    /// <remarks>
    /// The action is held weakly, and the monitor leaves the online-changed event once the action is gone, since a new
    /// action (and monitor) is made on every menu update.
    /// </remarks>
    internal sealed class OnlineChangedMonitoring : IChangedMonitoring
    {
        /// <summary>
        /// Starts monitoring for the action.
        /// </summary>
        public OnlineChangedMonitoring([NotNull] NamedObjectMenuAction menuAction)
        {
            _menuAction = new WeakReference<NamedObjectMenuAction>(menuAction);
            LiveBindingDesignInstances.Current.OnlineChanged += OnlineChanged;
        }

        private void OnlineChanged(object sender, EventArgs e)
        {
            if (_menuAction.TryGetTarget(out NamedObjectMenuAction menuAction))
                menuAction.Checked = menuAction.ObjectName != null && LiveBindingDesignInstances.Current.IsOnline(menuAction.ObjectName);
            else
                LiveBindingDesignInstances.Current.OnlineChanged -= OnlineChanged;
        }

        [NotNull]
        private readonly WeakReference<NamedObjectMenuAction> _menuAction;
    }
}
