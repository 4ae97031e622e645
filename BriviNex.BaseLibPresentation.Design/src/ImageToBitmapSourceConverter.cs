/*
 * Turns a System.Drawing image into a frozen WPF BitmapSource for one-way bindings. The image is
 * copied into a GDI+ bitmap and handed to WPF as a GDI bitmap handle. That handle is released once
 * WPF has built its own source. Any failure along the way yields null, and nothing is ever pushed
 * back to the source.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using BriviNex.BaseLib.Testing;
namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Image to bitmap source converter.
    /// </summary>
    [Tester(
        "BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff"
    )]
    [ValueConversion(typeof(System.Drawing.Image), typeof(BitmapSource))]
    internal class ImageToBitmapSourceConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] System.Globalization.CultureInfo culture)
        {
            try
            {
                // Anything that is not a System.Drawing image, null included, gives null rather
                // than Binding.DoNothing, so the target is cleared.
                if (value is not System.Drawing.Image image)
                    return null;

                BitmapSource result;
                // GetHbitmap exists only on Bitmap, so any kind of Image is copied into one first;
                // the copy is disposed when the block ends.
                using (var bitmap = new System.Drawing.Bitmap(image))
                {
                    var hBitmap = bitmap.GetHbitmap();
                    try
                    {
                        result = Imaging.CreateBitmapSourceFromHBitmap(
                            hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        // Freezing makes the source read-only and usable from threads other than
                        // the one that created it.
                        result.Freeze();
                    }
                    finally
                    {
                        // The GDI handle from GetHbitmap has to be freed by hand, also when creating
                        // the source throws.
                        NativeMethods.DeleteObject(hBitmap);
                    }
                }
                return result;
            }
            catch
            {
                // Intentionally without logging
            }

            return null;
        } // Convert

        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        } // ConvertBack
    } // class ImageToBitmapSourceConverter
}
