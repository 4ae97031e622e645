// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design): a piece of document state
// kept in the editing context, keyed by its ItemType.
using System;

namespace Microsoft.Windows.Design
{
    /// <summary>A piece of state stored in <see cref="EditingContext.Items"/>.</summary>
    public abstract class ContextItem
    {
        /// <summary>The key under which the item is stored; one item per key.</summary>
        public abstract Type ItemType { get; }
    }
}
