namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// Options of how the browse form presents the nodes.
    /// </summary>
    public class BrowseNodesPresentationOptions
    {
        /// <summary>Gets or sets whether the nodes show their full text as a tool tip.</summary>
        public bool ShowNodeToolTips { get; set; } = true;
    }
}
