using System.Drawing;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Forms.Browsing.Generalized.Internal
{
    /// <summary>
    /// Presents individual nodes: their text, image and information. Each member returns null for a node it does
    /// not present.
    /// </summary>
    public interface INodePresentation
    {
        /// <summary>Gets the display text of the node.</summary>
        [CanBeNull]
        string GetText([NotNull] object node);

        /// <summary>Gets the image of the node.</summary>
        [CanBeNull]
        Image GetImage([NotNull] object node);

        /// <summary>Gets the information about the node: a text or a <see cref="Media.ContentObject"/>.</summary>
        [CanBeNull]
        object GetInformation([NotNull] object node);
    }
}
