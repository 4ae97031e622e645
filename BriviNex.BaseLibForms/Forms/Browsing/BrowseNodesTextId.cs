namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// IDs of the texts of the browse form.
    /// </summary>
    public enum BrowseNodesTextId
    {
        /// <summary>The window title.</summary>
        WindowTitleText,

        /// <summary>The label above the node information; {0} is the current node.</summary>
        CurrentNodeInformationLabelFormat,

        /// <summary>The label above the nodes list; {0} is the current branch.</summary>
        NodesListViewLabelFormat,

        /// <summary>The label above the nodes tree; {0} is the root node.</summary>
        NodesTreeLabelFormat,

        /// <summary>Appended to a tree node with branches and leaves; {0} branches, {1} leaves.</summary>
        TreeNodeNumberOfBranchesAndLeavesText,

        /// <summary>Appended to a tree node with branches only; {0} branches.</summary>
        TreeNodeNumberOfBranchesText,

        /// <summary>Appended to a tree node whose children are not browsed yet.</summary>
        TreeNodeNumberOfChildrenIsUnknownText,

        /// <summary>Appended to a tree node with leaves only; {1} leaves.</summary>
        TreeNodeNumberOfLeavesText,

        /// <summary>The menu item that shows or hides the node information pane.</summary>
        TurnNodeInformationPaneOnOffToolStripMenuItemText,

        /// <summary>The tool tip of that menu item.</summary>
        TurnNodeInformationPaneOnOffToolStripMenuItemToolTipText,

        /// <summary>The header of the display-name column.</summary>
        DisplayNameHeaderText,
    }
}
