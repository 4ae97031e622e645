// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Interaction): supplies the
// entries of the design surface's context menu.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Windows.Design.Interaction
{
    /// <summary>Holds the context-menu entries; <see cref="Update"/> prepares them for a context before the menu shows.</summary>
    public abstract class ContextMenuProvider : FeatureProvider
    {
        public ObservableCollection<MenuBase> Items { get; } = new ObservableCollection<MenuBase>();

        /// <summary>Raised by <see cref="Update"/> so the provider sets names and states for the context.</summary>
        public event EventHandler<MenuActionEventArgs> UpdateItemStatus;

        /// <summary>Raises <see cref="UpdateItemStatus"/>, then gives every entry (those the handler added too) the context.</summary>
        public void Update(EditingContext context)
        {
            UpdateItemStatus?.Invoke(this, new MenuActionEventArgs(context));
            SetContext(Items, context);
        }

        private static void SetContext(IEnumerable<MenuBase> items, EditingContext context)
        {
            foreach (var item in items)
            {
                if (item == null)
                    continue;
                item.Context = context;
                if (item is MenuGroup group)
                    SetContext(group.Items, context);
            }
        }
    }
}
