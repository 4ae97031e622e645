namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// The views of the list of nodes.
    /// </summary>
    public enum BrowseNodesFormViews
    {
        /// <summary>Details, with columns.</summary>
        Details,

        /// <summary>A plain list.</summary>
        List,

        /// <summary>Small icons.</summary>
        SmallIcon,

        /// <summary>Large icons.</summary>
        LargeIcon,
    }
}
