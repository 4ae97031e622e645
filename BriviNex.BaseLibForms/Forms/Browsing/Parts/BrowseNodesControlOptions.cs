namespace BriviNex.BaseLib.Forms.Browsing.Parts
{
    /// <summary>
    /// The layout and the parts shown by the browse form.
    /// </summary>
    public class BrowseNodesControlOptions
    {
        /// <summary>Gets or sets whether the tool bar is shown.</summary>
        public bool ShowToolBar { get; set; } = true;

        /// <summary>Gets or sets where the tool bar is placed.</summary>
        public BrowseNodesToolBarLocation ToolBarLocation { get; set; }

        /// <summary>Gets or sets whether the Refresh button is shown.</summary>
        public bool ShowRefreshButton { get; set; } = true;

        /// <summary>Gets or sets whether the Back button is shown.</summary>
        public bool ShowBackwardButton { get; set; } = true;

        /// <summary>Gets or sets whether the Forward button is shown.</summary>
        public bool ShowForwardButton { get; set; } = true;

        /// <summary>Gets or sets whether the Up button is shown.</summary>
        public bool ShowUpButton { get; set; } = true;

        /// <summary>Gets or sets whether new branches can be added.</summary>
        public bool ShowAddNewBranches { get; set; }

        /// <summary>Gets or sets whether the Delete button is shown.</summary>
        public bool ShowDeleteButton { get; set; }

        /// <summary>Gets or sets whether the Tools button (with the presentation's menu items) is shown.</summary>
        public bool ShowToolsButton { get; set; }

        /// <summary>Gets or sets whether the form information box is shown.</summary>
        public bool ShowFormInformationBox { get; set; }

        /// <summary>Gets or sets the width of the tree; a negative value is a percentage of the form width.</summary>
        public int TreeBoxWidth { get; set; } = -40;

        /// <summary>Gets or sets whether the tree of branches is shown.</summary>
        public bool ShowTreeWithBranches { get; set; } = true;

        /// <summary>Gets or sets whether the tree shows images.</summary>
        public bool ShowImagesInNodesTree { get; set; } = true;

        /// <summary>Gets or sets whether tree nodes show the number of their children.</summary>
        public bool ShowNumberOfChildrenInNodesTree { get; set; }

        /// <summary>Gets or sets whether the tree has expand buttons.</summary>
        public bool ShowTreeExpandAndShowThisLevelButtons { get; set; } = true;

        /// <summary>Gets or sets whether all branches are expanded when the form is shown.</summary>
        public bool ExpandAllBranchesAfterShowForm { get; set; }

        /// <summary>Gets or sets whether the node information follows the tree selection.</summary>
        public bool UpdateNodeInformationFromNodesTree { get; set; } = true;

        /// <summary>Gets or sets whether the list of leaves is shown.</summary>
        public bool ShowListWithLeaves { get; set; } = true;

        /// <summary>Gets or sets whether the list allows the Details view.</summary>
        public bool ListAllowViewDetails { get; set; } = true;

        /// <summary>Gets or sets whether the list shows images.</summary>
        public bool ShowImagesInNodesList { get; set; } = true;

        /// <summary>Gets or sets whether the list allows the List view.</summary>
        public bool ListAllowViewList { get; set; } = true;

        /// <summary>Gets or sets whether the list allows the Small Icon view.</summary>
        public bool ListAllowViewSmallIcon { get; set; } = true;

        /// <summary>Gets or sets whether the list allows the Large Icon view.</summary>
        public bool ListAllowViewLargeIcon { get; set; } = true;

        /// <summary>Gets or sets whether the list of selected nodes shows images.</summary>
        public bool ShowImagesInSelectedNodesList { get; set; }

        /// <summary>Gets or sets whether the label above the node information is shown.</summary>
        public bool ShowNodeInformationLabel { get; set; } = true;

        /// <summary>Gets or sets whether the node information box is shown.</summary>
        public bool ShowNodeInformationBox { get; set; } = true;

        /// <summary>Gets or sets whether the status line is shown.</summary>
        public bool ShowStatusInformation { get; set; } = true;

        /// <summary>Gets or sets whether OK is enabled when no selectable node is selected.</summary>
        public bool EnabledOkButtonWhenNoSelected { get; set; }

        /// <summary>Gets or sets whether browse errors are listed in a box.</summary>
        public bool ShowErrorsBox { get; set; }

        /// <summary>Gets or sets the height of a vertical tool bar button.</summary>
        public int ToolBarVerticalHeight { get; set; } = 33;

        /// <summary>Gets or sets the height of the node information box.</summary>
        public int NodeInformationBoxHeight { get; set; } = 100;
    }
}
