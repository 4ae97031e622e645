// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Interaction): the context a
// menu action runs or is updated in.
using System;

namespace Microsoft.Windows.Design.Interaction
{
    /// <summary>The editing context of a menu update or execution, and its selection.</summary>
    public class MenuActionEventArgs : EventArgs
    {
        public MenuActionEventArgs(EditingContext context)
        {
            Context = context;
        }

        public EditingContext Context { get; }

        /// <summary>The context's current selection (empty when there is no context).</summary>
        public Selection Selection => Context?.Items.GetValue<Selection>() ?? new Selection();
    }
}
