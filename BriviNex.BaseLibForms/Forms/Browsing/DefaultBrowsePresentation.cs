/*
 * Supplies the browse form's default presentation: fixed English texts, system icons for branch
 * and leaf nodes, one square icon rectangle, a name-column width and an exception text. Each
 * method builds its result afresh from its arguments, and no state is shared besides the static
 * Instance. GetDefaultIcons builds on GetIcon, and GetDisplayNameColumnParameters builds on
 * GetText.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// The browse framework's default texts, icons and layout.
    /// </summary>
    public class DefaultBrowsePresentation : IBrowsePresentation
    {
        /// <summary>Gets the shared instance.</summary>
        [NotNull]
        public static DefaultBrowsePresentation Instance { get; } = new DefaultBrowsePresentation();

        /// <inheritdoc />
        public IEnumerable<BrowseStateIcon> GetDefaultIcons()
        {
            // One icon per enum value, in declaration order; the sequence is lazy, so GetIcon runs
            // again on each enumeration.
            return Enum.GetValues(typeof(BrowseNodesFormIcon)).Cast<BrowseNodesFormIcon>()
                .Select(iconId => new BrowseStateIcon(iconId, GetIcon(iconId)));
        }

        /// <inheritdoc />
        public BrowseColumnParameters GetDisplayNameColumnParameters(BrowseNodesFormViews view)
        {
            // Only the Details view gets 200; every other view gets -2.
            return new BrowseColumnParameters(GetText(BrowseNodesTextId.DisplayNameHeaderText),
                view == BrowseNodesFormViews.Details ? 200 : -2);
        }

        /// <inheritdoc />
        public string GetExceptionText(Exception exception)
        {
            // Null gives an empty string; an InvalidOperationException with message "x" gives
            // "InvalidOperationException: x".
            return exception == null ? "" : exception.GetType().Name + ": " + exception.Message;
        }

        /// <inheritdoc />
        public BrowseIcon GetIcon(BrowseNodesFormIcon iconId)
        {
            // Branch gets WinLogo; every other id, Leaf included, gets Application, wrapped in a
            // new BrowseIcon on each call.
            return new BrowseIcon(iconId == BrowseNodesFormIcon.Branch ? SystemIcons.WinLogo : SystemIcons.Application);
        }

        /// <inheritdoc />
        public IEnumerable<Rectangle> GetIconLayout(BrowseNodesFormViews view, BrowseImageSize imageSize)
        {
            // Either a large image size or the LargeIcon view gives 32; for example, Details with
            // Small gives 16.
            var side = (imageSize == BrowseImageSize.Large || view == BrowseNodesFormViews.LargeIcon) ? 32 : 16;
            return new[] { new Rectangle(0, 0, side, side) };
        }

        /// <inheritdoc />
        public BrowseNodesPresentationOptions GetPresentationOptions()
        {
            // A new instance on each call, so a caller that changes it affects no other caller.
            return new BrowseNodesPresentationOptions();
        }

        /// <inheritdoc />
        public string GetText(BrowseNodesTextId id)
        {
            // Any id without a case falls back to its enum name.
            switch (id)
            {
                case BrowseNodesTextId.WindowTitleText: return "Browse";
                case BrowseNodesTextId.CurrentNodeInformationLabelFormat: return "Information about {0}:";
                case BrowseNodesTextId.NodesListViewLabelFormat: return "Contents of {0}:";
                case BrowseNodesTextId.NodesTreeLabelFormat: return "{0}:";
                case BrowseNodesTextId.TreeNodeNumberOfBranchesAndLeavesText: return "({0} branches, {1} leaves)";
                case BrowseNodesTextId.TreeNodeNumberOfBranchesText: return "({0} branches)";
                case BrowseNodesTextId.TreeNodeNumberOfChildrenIsUnknownText: return "(...)";
                // This uses index {1} like the combined text, so formatting needs at least two
                // arguments, branches first.
                case BrowseNodesTextId.TreeNodeNumberOfLeavesText: return "({1} leaves)";
                case BrowseNodesTextId.TurnNodeInformationPaneOnOffToolStripMenuItemText: return "Node information";
                case BrowseNodesTextId.TurnNodeInformationPaneOnOffToolStripMenuItemToolTipText: return "Shows or hides the node information pane.";
                case BrowseNodesTextId.DisplayNameHeaderText: return "Name";
                default: return id.ToString();
            }
        }

        /// <inheritdoc />
        public IEnumerable<ToolStripItem> GetToolMenuItems(IBrowsePresentationHost browsePresentationHost, BrowseNodesFormViews view)
        {
            // Adds no items, whatever the host or view.
            return Enumerable.Empty<ToolStripItem>();
        }
    }
}
