namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// Sizes of node images.
    /// </summary>
    public enum BrowseImageSize
    {
        /// <summary>Small images (16x16).</summary>
        Small,

        /// <summary>Large images (32x32).</summary>
        Large,
    }
}
