using System.Drawing;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Drawing.Utilities
{
    /// <summary>
    /// Helpers that produce bitmaps.
    /// </summary>
    public static class BitmapUtilities
    {
        /// <summary>
        /// Converts an icon to a bitmap; null for a null icon, so that a missing resource yields no image.
        /// </summary>
        [CanBeNull]
        public static Bitmap FromIcon([CanBeNull] this Icon icon)
        {
            return icon?.ToBitmap();
        }
    }
}
