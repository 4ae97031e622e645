using System.Drawing;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Says how a collection editor shows an item next to its name.
    /// </summary>
    public interface IItemPresentation
    {
        /// <summary>
        /// The picture to show for the item, or null for none.
        /// </summary>
        [CanBeNull]
        Bitmap GetImage([CanBeNull] object item);
    }
}
