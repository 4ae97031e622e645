using System.Drawing;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// An icon used in browsing.
    /// </summary>
    public class BrowseIcon
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseIcon"/> class.
        /// </summary>
        public BrowseIcon([NotNull] Icon icon)
        {
            Icon = icon;
        }

        /// <summary>Gets the icon.</summary>
        [NotNull]
        public Icon Icon { get; }
    }
}
