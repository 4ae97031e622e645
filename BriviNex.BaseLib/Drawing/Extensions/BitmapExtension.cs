/*
 * Writes the bitmap, with its background made transparent, as a one-image icon file into a memory
 * stream and loads an Icon from it.
 */
using System.Drawing;
using System.IO;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Drawing.Extensions
{
    /// <summary>
    /// Extension methods for <see cref="Bitmap"/>.
    /// </summary>
    public static class BitmapExtension
    {
        /// <summary>
        /// Converts the bitmap into an icon, with the colour of its bottom-left pixel (its background) transparent.
        /// </summary>
        [NotNull]
        public static Icon ToTransparentIcon([NotNull] this Bitmap bitmap)
        {
            using (var transparent = new Bitmap(bitmap))
            {
                // The bottom-left pixel picks the background colour; pixels of that colour get
                // alpha 0 and so set mask bits below.
                transparent.MakeTransparent(transparent.GetPixel(0, transparent.Height - 1));
                using (var stream = new MemoryStream())
                {
                    // An icon file holding one 32-bit BMP image (with its AND mask), which every runtime can read.
                    var writer = new BinaryWriter(stream);
                    int width = transparent.Width, height = transparent.Height;
                    // Mask rows hold one bit per pixel padded to 32 bits: a width of 16 gives
                    // (16+31)/32*4 = 4 bytes.
                    var maskStride = ((width + 31) / 32) * 4;
                    var imageSize = 40 + width * height * 4 + maskStride * height;
                    // The offset 22 written later is the 6-byte icon header plus the 16-byte
                    // directory entry that starts here.
                    writer.Write((short)0); writer.Write((short)1); writer.Write((short)1);
                    writer.Write((byte)width); writer.Write((byte)height); writer.Write((byte)0); writer.Write((byte)0);
                    writer.Write((short)1); writer.Write((short)32); writer.Write(imageSize); writer.Write(22);
                    // Height is doubled because an icon image counts its colour rows and its mask
                    // rows together.
                    writer.Write(40); writer.Write(width); writer.Write(height * 2); writer.Write((short)1); writer.Write((short)32);
                    writer.Write(0); writer.Write(width * height * 4); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
                    // Rows run bottom-up as BMP stores them; each ARGB value written little-endian
                    // gives BMP's blue, green, red, alpha byte order.
                    for (var y = height - 1; y >= 0; y--)
                        for (var x = 0; x < width; x++)
                            writer.Write(transparent.GetPixel(x, y).ToArgb());
                    for (var y = height - 1; y >= 0; y--)
                    {
                        var row = new byte[maskStride];
                        for (var x = 0; x < width; x++)
                            if (transparent.GetPixel(x, y).A == 0)
                                row[x / 8] |= (byte)(0x80 >> (x % 8));
                        writer.Write(row);
                    }
                    writer.Flush();
                    // Rewound so the Icon reads from the start of the file just written.
                    stream.Position = 0;
                    return new Icon(stream);
                }
            }
        }
    }
}
