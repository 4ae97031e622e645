using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// Supplies the texts, icons and layout with which the browse form presents the nodes.
    /// </summary>
    public interface IBrowsePresentation
    {
        /// <summary>Gets the icons for the node states (branch, leaf).</summary>
        IEnumerable<BrowseStateIcon> GetDefaultIcons();

        /// <summary>Gets the header text and width of the display-name column in a view.</summary>
        BrowseColumnParameters GetDisplayNameColumnParameters(BrowseNodesFormViews view);

        /// <summary>Obtains a user-friendly message describing the exception.</summary>
        string GetExceptionText(Exception exception);

        /// <summary>Gets the browse icon of the given ID.</summary>
        BrowseIcon GetIcon(BrowseNodesFormIcon iconId);

        /// <summary>Gets the rectangles where the icons are to be laid out.</summary>
        IEnumerable<Rectangle> GetIconLayout(BrowseNodesFormViews view, BrowseImageSize imageSize);

        /// <summary>Gets the presentation options.</summary>
        BrowseNodesPresentationOptions GetPresentationOptions();

        /// <summary>Gets the text of the given ID.</summary>
        string GetText(BrowseNodesTextId id);

        /// <summary>Gets the menu items to add to the form's menu.</summary>
        IEnumerable<ToolStripItem> GetToolMenuItems(IBrowsePresentationHost browsePresentationHost, BrowseNodesFormViews view);
    }
}
