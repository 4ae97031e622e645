using System.Drawing;
using JetBrains.Annotations;
using BriviNex.BaseLib.Browsing;

namespace BriviNex.BaseLib.Forms.Browsing.Generalized.Internal
{
    /// <summary>
    /// Presents the <see cref="RootBrowseNode"/> with a given icon and name.
    /// </summary>
    public class RootNodePresentation : INodePresentation
    {
        [NotNull]
        private readonly Image _image;

        [NotNull]
        private readonly string _rootNodeName;

        /// <summary>
        /// Initializes a new instance of the <see cref="RootNodePresentation"/> class.
        /// </summary>
        public RootNodePresentation([NotNull] Icon icon, [NotNull] string rootNodeName)
        {
            _image = icon.ToBitmap();
            _rootNodeName = rootNodeName;
        }

        /// <inheritdoc />
        public string GetText(object node) => node is RootBrowseNode ? _rootNodeName : null;

        /// <inheritdoc />
        public Image GetImage(object node) => node is RootBrowseNode ? _image : null;

        /// <inheritdoc />
        public object GetInformation(object node) => GetText(node);
    }
}
