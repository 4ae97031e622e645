/*
 * Paints a small icon for a UAElementType value, such as in a property grid. PaintValue checks the
 * value, chooses an image by element type from one of two lazily created static resource managers,
 * fits it into a centered square, makes it transparent, draws it and disposes it. Unknown values,
 * element types without an image, and a missing Graphics all fall back to the base editor.
 */
using BriviNex.BaseLib.Testing;
using BriviNex.BaseLib;
using BriviNex.BaseLib.Utilities;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Drawing.Design;
using System.Security;
using System.Resources;
using BriviNex.BaseLib.Drawing.Utilities;
using BriviNex.BaseLib.Forms.Browsing.Generalized.Internal;
using BriviNex.EasyOpc.UA.Forms.Browsing;
using JetBrains.Annotations;



namespace BriviNex.EasyOpc.UA.Design
{
    /// <summary>
    /// A property editor for <see cref="UAElementType"/> property types.
    /// </summary>
    [Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    public class UAElementTypeEditor : CommonUITypeEditor
    {
        /// <summary>
        /// Cache behind BaseLibFormsBrowsingResourceManager; null until first read.
        /// </summary>
        [CanBeNull]
        private static ResourceManager _baseLibFormsBrowsingResourceManager;

        [NotNull]
        private static ResourceManager BaseLibFormsBrowsingResourceManager
        {
            get
            {
                // Created on the first read and reused after that by every instance.
                if (_baseLibFormsBrowsingResourceManager == null)
                {
                    // Found through the assembly of BrowseDialog; only the Namespace icon comes
                    // from here.
                    _baseLibFormsBrowsingResourceManager = new ResourceManager(
                        "BriviNex.BaseLib.Forms.Browsing.Resource1",
                        typeof(BrowseDialog).GetAssembly());
                }
                return _baseLibFormsBrowsingResourceManager;
            }
        }

        [CanBeNull]
        private static ResourceManager _easyOpcFormsResourceManager;

        [NotNull]
        private static ResourceManager EasyOpcFormsResourceManager
        {
            get
            {
                if (_easyOpcFormsResourceManager == null)
                {
                    // EasyOpc resources, located through the assembly of UABrowseDialog, supply
                    // the Host, Node and Attribute icons.
                    _easyOpcFormsResourceManager = new ResourceManager(
                        "BriviNex.EasyOpc.Properties.Resources",
                        typeof(UABrowseDialog).GetAssembly());
                }
                return _easyOpcFormsResourceManager;
            }
        }

        /// <summary>Indicates whether this editor supports the painting of a representation of an object's value.</summary>
        /// <param name="context">Context.</param>
        /// <returns>Always true.</returns>
        public override bool GetPaintValueSupported([CanBeNull] System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Draws a representation of the value in an instance of the <see cref="UAElementType"/> type
        /// via this editor.
        /// </summary>
        /// <param name="e">Provides information used for painting the representation.</param>
        [SecuritySafeCritical]
        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
            Always.RequiresNotNull(e, nameof(e));

            // Get the element type
            // ReSharper disable once HeuristicUnreachableCode
            UAElementType elementType;
            // Any other value, null included, goes to the base class.
            if(e.Value is UAElementType)
                elementType = (UAElementType)e.Value;
            else
            {
                base.PaintValue(e);
                return;
            }

            // Obtain the image
            System.Drawing.Bitmap image = null;
            // Each of the four cases converts an icon to a Bitmap; any other element type leaves
            // image null.
            switch (elementType)
            {
                case UAElementType.Host:
                    image = BitmapUtilities.FromIcon((System.Drawing.Icon)EasyOpcFormsResourceManager.GetObject("Host"));
                    break;

                case UAElementType.Namespace:
                    image = BitmapUtilities.FromIcon((System.Drawing.Icon)BaseLibFormsBrowsingResourceManager.GetObject("Wheel_turquoise"));
                    break;

                case UAElementType.Node:
                    image = BitmapUtilities.FromIcon((System.Drawing.Icon)EasyOpcFormsResourceManager.GetObject("tag_green"));
                    break;

                case UAElementType.Attribute:
                    image = BitmapUtilities.FromIcon((System.Drawing.Icon)EasyOpcFormsResourceManager.GetObject("attributes_display"));
                    break;
            }

            // Reached for element types not listed in the switch.
            if (image == null)
            {
                base.PaintValue(e);
                return;
            }

            // Example: bounds at Left 10, Width 30, Height 16 give a 16 by 16 square at left 10 +
            // (30 - 16)/2 = 17.
            var bounds = e.Bounds;

            // Make square out of the bounding rectangle, centering it as well
            bounds = new System.Drawing.Rectangle(bounds.Left + (bounds.Width - bounds.Height)/2, bounds.Top, bounds.Height, bounds.Height);
            // Make the image transparent and paint it
            image.MakeTransparent();
            // Without a Graphics, the image is disposed before painting is handed to the base
            // class.
            if (e.Graphics == null)
            {
                image.Dispose();
                base.PaintValue(e);
                return;
            }
            e.Graphics.DrawImage(image, bounds);
            // The image is disposed after each draw and loaded again on the next paint.
            image.Dispose();
        }
    }
}
