using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.Forms.Browsing;
using BriviNex.BaseLib.Forms.Browsing.Parts;
using BriviNex.BaseLib.Testing;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Implements the <see cref="IBrowsePresentation"/>
    /// interface for Toolbox nodes.
    /// </summary>
    [Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    internal class ToolboxBrowsePresentation : IBrowsePresentation
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public ToolboxBrowsePresentation()
        {
            // This is the localized default. Setting Title afterwards replaces it, because GetText
            // returns the current value.
            Title = Resource1.ToolboxBrowsePresentation_Title;
        }

        /// <summary>
        /// Gets or sets the title to be used in dialog boxes used for the browsing.
        /// </summary>
        /// <remarks>
        /// To be used by e.g. the <see cref="BriviNex.BaseLib.Forms.Browsing.Generalized.Internal.BrowseDialog"/> class.
        /// </remarks>
        [InvalidValue(null, typeof(ArgumentNullException)),
         NotNull, LocalizationRequired]
        public string Title { get; set; }

        /// <summary>
        /// Gets the specifications of icons to use.
        /// </summary>
        public IEnumerable<BrowseStateIcon> GetDefaultIcons()
        {
            return DefaultBrowsePresentation.Instance.GetDefaultIcons();
        }

        /// <summary>
        /// Gets the parameters of all columns.
        /// </summary>
        public BrowseColumnParameters GetDisplayNameColumnParameters(BrowseNodesFormViews view)
        {
            // Only the Details view gets a toolbox-specific header text and a width of 170. All
            // other views keep the default column parameters.
            switch (view)
            {
                case BrowseNodesFormViews.Details:
                    return new BrowseColumnParameters(Resource1.ToolboxBrowsePresentation_DisplayNameHeaderText, 170);

                default:
                    return DefaultBrowsePresentation.Instance.GetDisplayNameColumnParameters(view);
            }
        }

        /// <summary>
        /// Obtains user-friendly message describing the exception.
        /// </summary>
        /// <param name="exception">Exception to use.</param>
        /// <returns>The message.</returns>
        public string GetExceptionText(Exception exception)
        {
            return DefaultBrowsePresentation.Instance.GetExceptionText(exception);
        }

        /// <summary>
        /// Gets the browse icon.
        /// Icon dimensions are commonly 16x16, but if not specified, it can be retrieved as a "friendlier" 12x12 image.
        /// </summary>
        /// <param name="iconId">The ID of icon requested.</param>
        /// <returns>The icon. Cannot be null.</returns>
        public BrowseIcon GetIcon(BrowseNodesFormIcon iconId)
        {
            return DefaultBrowsePresentation.Instance.GetIcon(iconId);
        }

        /// <summary>
        /// Gets the rectangles where the icons are to be laid out.
        /// </summary>
        public IEnumerable<Rectangle> GetIconLayout(BrowseNodesFormViews view, BrowseImageSize imageSize)
        {
            return DefaultBrowsePresentation.Instance.GetIconLayout(view, imageSize);
        }

        /// <summary>
        /// Gets the presentation options.
        /// </summary>
        /// <returns>The presentation options. Cannot be null.</returns>
        public BrowseNodesPresentationOptions GetPresentationOptions()
        {
            return DefaultBrowsePresentation.Instance.GetPresentationOptions();
        }

        /// <summary>
        /// Gets the IDs of static columns.
        /// </summary>
        public IEnumerable<Guid> GetStaticColumns()
        {
            // No static columns are declared, so only the display-name column is shown.
            return Enumerable.Empty<Guid>();
        }

        /// <summary>
        /// Gets the text according to the ID given.
        /// </summary>
        public string GetText(BrowseNodesTextId id)
        {
            // The listed IDs get toolbox-specific wording. Any other ID, including ones added to
            // BrowseNodesTextId later, falls back to the default texts.
            switch (id)
            {
                case BrowseNodesTextId.WindowTitleText:
                    return Title;

                case BrowseNodesTextId.CurrentNodeInformationLabelFormat:
                    return Resource1.ToolboxBrowsePresentation_CurrentNodeInformationLabelFormat;

                case BrowseNodesTextId.NodesListViewLabelFormat:
                    return Resource1.ToolboxBrowsePresentation_NodesListViewLabelFormat;

                case BrowseNodesTextId.NodesTreeLabelFormat:
                    return Resource1.ToolboxBrowsePresentation_NodesTreeLabelFormat;

                case BrowseNodesTextId.TreeNodeNumberOfBranchesAndLeavesText:
                    return Resource1.ToolboxBrowsePresentation_TreeNodeNumberOfBranchesAndLeavesTextFormat;

                case BrowseNodesTextId.TreeNodeNumberOfBranchesText:
                    return Resource1.ToolboxBrowsePresentation_TreeNodeNumberOfBranchesTextFormat;

                case BrowseNodesTextId.TreeNodeNumberOfChildrenIsUnknownText:
                    return Resource1.ToolboxBrowsePresentation_TreeNodeNumberOfChildrenIsUnknownTextFormat;

                case BrowseNodesTextId.TreeNodeNumberOfLeavesText:
                    return Resource1.ToolboxBrowsePresentation_TreeNodeNumberOfLeavesTextFormat;

                case BrowseNodesTextId.TurnNodeInformationPaneOnOffToolStripMenuItemText:
                    return Resource1.ToolboxBrowsePresentation_TurnNodeInformationPaneOnOffToolStripMenuItemText;

                case BrowseNodesTextId.TurnNodeInformationPaneOnOffToolStripMenuItemToolTipText:
                    return Resource1.ToolboxBrowsePresentation_TurnNodeInformationPaneOnOffToolStripMenuItemToolTipText;

                default:
                    return DefaultBrowsePresentation.Instance.GetText(id);
            }
        }

        /// <summary>
        /// Gets the collection of menu items that should appear in the main menu.
        /// </summary>
        public IEnumerable<ToolStripItem> GetToolMenuItems(
            IBrowsePresentationHost browsePresentationHost, BrowseNodesFormViews view)
        {
            // The dialog adds no menu items of its own.
            return Enumerable.Empty<ToolStripItem>();
        }

        #region ObjectInvariant

        /// <summary>
        /// Contains declarations of object invariants.
        /// </summary>
        [UsedImplicitly]
        private void ObjectInvariant()
        {
        }

        #endregion
   }
}
