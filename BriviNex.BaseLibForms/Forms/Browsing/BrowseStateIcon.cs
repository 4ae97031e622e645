using JetBrains.Annotations;

namespace BriviNex.BaseLib.Forms.Browsing
{
    /// <summary>
    /// The icon shown for nodes in a given state.
    /// </summary>
    public class BrowseStateIcon
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseStateIcon"/> class.
        /// </summary>
        public BrowseStateIcon(BrowseNodesFormIcon iconId, [NotNull] BrowseIcon icon)
        {
            IconId = iconId;
            Icon = icon;
        }

        /// <summary>Gets the state the icon stands for.</summary>
        public BrowseNodesFormIcon IconId { get; }

        /// <summary>Gets the icon.</summary>
        [NotNull]
        public BrowseIcon Icon { get; }
    }
}
