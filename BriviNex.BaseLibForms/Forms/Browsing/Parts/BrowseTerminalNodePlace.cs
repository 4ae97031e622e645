namespace BriviNex.BaseLib.Forms.Browsing.Parts
{
    /// <summary>
    /// Where the terminal (leaf) nodes are shown.
    /// </summary>
    public enum BrowseTerminalNodePlace
    {
        /// <summary>In the tree, under their branch, as well as in the list.</summary>
        Tree,

        /// <summary>Only in the list beside their branch (the branch's information).</summary>
        BranchInformation,
    }
}
