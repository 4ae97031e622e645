using System.Collections.Generic;
using BriviNex.BaseLib.Browsing;
using BriviNex.BaseLib.Forms.Browsing.Parts;

namespace BriviNex.BaseLib.Forms.Browsing.Generalized.Internal
{
    /// <summary>
    /// Everything a <see cref="BrowseDialog"/> needs to browse: the nodes, their presentation, the layout and the
    /// initial selection.
    /// </summary>
    public interface IBrowseSupport
    {
        /// <summary>Gets the path (from the root node) of the node to select first.</summary>
        IEnumerable<object> CurrentPath { get; }

        /// <summary>Gets the level (the root is 1) above which the user cannot go up.</summary>
        int MinimumLevel { get; }

        /// <summary>Gets whether several leaves can be selected.</summary>
        bool MultiSelect { get; }

        /// <summary>Gets the paths of the leaves to select first, when <see cref="MultiSelect"/>.</summary>
        IEnumerable<IEnumerable<object>> SelectedNodePaths { get; }

        /// <summary>Gets where the terminal nodes are shown.</summary>
        BrowseTerminalNodePlace TerminalNodePlace { get; }

        /// <summary>Creates the source of the nodes.</summary>
        IBrowseable CreateBrowseable();

        /// <summary>Creates the presentation (texts, icons, layout).</summary>
        IBrowsePresentation CreateBrowsePresentation();

        /// <summary>Creates the options of the parts shown.</summary>
        BrowseNodesControlOptions CreateControlOptions();

        /// <summary>Creates the presentation of individual nodes.</summary>
        INodePresentation CreateNodePresentation();

        /// <summary>Determines whether a node may be chosen, beside <see cref="IBrowseable.IsSelectable"/>.</summary>
        bool SelectableFilter(object node);
    }
}
