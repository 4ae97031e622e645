/*
 * Makes a grayscale copy of an image by drawing it onto a new bitmap of the same size through a
 * colour matrix.
 */
using System.Drawing;
using System.Drawing.Imaging;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.BaseLib.Drawing.Extensions
{
    /// <summary>
    /// Extensions over images.
    /// </summary>
    public static class ImageExtension
    {
        /// <summary>
        /// Creates a grayscale copy of the image (luminance weights, alpha kept).
        /// </summary>
        [NotNull]
        public static Bitmap MakeGrayscale3([NotNull] this Image original)
        {
            Always.RequiresNotNull(original, nameof(original));
            var grayscale = new Bitmap(original.Width, original.Height);
            // Each output colour channel is 0.3 red + 0.59 green + 0.11 blue of the source, so
            // pure red 255 becomes a gray of about 76; the fourth row carries alpha over
            // unchanged.
            var colorMatrix = new ColorMatrix(new[]
            {
                new[] { .3f, .3f, .3f, 0, 0 },
                new[] { .59f, .59f, .59f, 0, 0 },
                new[] { .11f, .11f, .11f, 0, 0 },
                new[] { 0f, 0, 0, 1, 0 },
                new[] { 0f, 0, 0, 0, 1 },
            });
            using (Graphics graphics = Graphics.FromImage(grayscale))
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(colorMatrix);
                graphics.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                    0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
            }
            // The caller owns the returned bitmap and must dispose it.
            return grayscale;
        }
    }
}
