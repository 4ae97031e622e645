namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// IDs of the icons the browse form uses for nodes that have no image of their own.
    /// </summary>
    public enum BrowseNodesFormIcon
    {
        /// <summary>A branch node.</summary>
        Branch,

        /// <summary>A leaf node.</summary>
        Leaf,
    }
}
