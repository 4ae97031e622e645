/*
 * Loads a bitmap for each binding type from an embedded resource named after the type, and can
 * gather those bitmaps into an image list keyed by the type's simple name. GetBindingImageList
 * calls GetBindingTypeBitmap for each type and skips types that have no such resource.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Security;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.LiveBinding;


namespace BriviNex.BaseLib.Design
{
    internal static class AbstractBindingEditor
    {
        [NotNull, SecuritySafeCritical]
        internal static ImageList GetBindingImageList([NotNull, InstantHandle] IEnumerable<Type> bindingTypes)
        {
            // Starts as null so the catch block can tell whether a list was created before the
            // failure.
            ImageList result = null;
            try
            {
                result = new ImageList();
                foreach (Type bindingType in bindingTypes)
                {
                    Bitmap bitmap = GetBindingTypeBitmap(bindingType);
                    if (bitmap != null)
                        result.Images.Add(bindingType.Name, bitmap);
                }
                return result;
            }
            catch (Exception)
            {
                // Disposes a partly filled list before rethrowing, so the caller never receives a
                // half-built list.
                result?.Dispose();
                throw;
            }
        }


        [CanBeNull]
        internal static Bitmap GetBindingTypeBitmap([NotNull] Type bindingType)
        {
            // Try to find the image as a resource
            string resourceName = bindingType.Name + ".bmp";
            // The type's namespace becomes the resource prefix, so a type A.B.FooBinding looks for
            // the resource A.B.FooBinding.bmp; a missing resource gives null rather than an
            // exception.
            Stream bitmapStream = bindingType.Assembly.GetManifestResourceStream(bindingType, resourceName);
            if (bitmapStream == null)
                return null;

            // A bitmap read from a stream needs that stream for its lifetime, so a copy is returned.
            Bitmap bitmap;
            using (var streamBitmap = new Bitmap(bitmapStream))
                bitmap = new Bitmap(streamBitmap);
            // The stream is closed only after the independent copy exists.
            bitmapStream.Close();
            return bitmap;
        }
    }
}
