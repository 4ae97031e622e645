namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// The header text and width of a column of the nodes list.
    /// </summary>
    public class BrowseColumnParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseColumnParameters"/> class.
        /// </summary>
        public BrowseColumnParameters(string headerText, int width)
        {
            HeaderText = headerText;
            Width = width;
        }

        /// <summary>Gets the header text.</summary>
        public string HeaderText { get; }

        /// <summary>Gets the width in pixels.</summary>
        public int Width { get; }
    }
}
