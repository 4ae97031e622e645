using System.Collections.Generic;

namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// The form that presents the nodes, as seen by the menu items of an <see cref="IBrowsePresentation"/>.
    /// </summary>
    public interface IBrowsePresentationHost
    {
        /// <summary>Gets the path of the current node, from the root.</summary>
        IEnumerable<object> CurrentPath { get; }
    }
}
