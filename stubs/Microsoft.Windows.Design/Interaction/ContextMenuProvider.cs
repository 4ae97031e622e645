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

        /// <summary>Gives every entry the context, then raises <see cref="UpdateItemStatus"/>.</summary>
        public void Update(EditingContext context)
        {
            SetContext(Items, context);
            UpdateItemStatus?.Invoke(this, new MenuActionEventArgs(context));
            // Entries the handler added get the context as well.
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
