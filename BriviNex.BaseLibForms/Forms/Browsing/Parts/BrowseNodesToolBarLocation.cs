namespace BriviNex.BaseLib.Forms.Browsing.Parts
{
    /// <summary>
    /// Where the tool bar of the browse form is placed.
    /// </summary>
    public enum BrowseNodesToolBarLocation
    {
        /// <summary>Above the nodes.</summary>
        Top,

        /// <summary>On the right side, vertical.</summary>
        Right,
    }
}
