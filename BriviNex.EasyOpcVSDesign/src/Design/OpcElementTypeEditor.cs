/*
 * Paints a small icon for an OpcElementType value, such as in a property grid. PaintValue checks
 * the value, picks an image by element type from one of two resource managers, fits it into a
 * centered square inside the given bounds, makes it transparent, draws it and disposes it. Both
 * resource managers are static and created on first read, so all editor instances share them. When
 * the value isn't an OpcElementType, the type has no image, or there is no Graphics, painting is
 * left to the base editor.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Security;
using BriviNex.BaseLib;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Drawing.Design;
using BriviNex.BaseLib.Drawing.Utilities;
using BriviNex.BaseLib.Forms.Browsing.Generalized.Internal;
using BriviNex.BaseLib.Testing;
using BriviNex.BaseLib.Utilities;
using BriviNex.EasyOpc.Forms.Browsing;
using JetBrains.Annotations;


namespace BriviNex.EasyOpc.Design
{
    /// <summary>
    /// A property editor for <see cref="OpcElementType"/> property types.
    /// </summary>
    [Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    public class OpcElementTypeEditor : CommonUITypeEditor
    {
        /// <summary>
        /// Cache behind BaseLibFormsBrowsingResourceManager; stays null until that property is
        /// first read.
        /// </summary>
        [CanBeNull]
        private static ResourceManager _baseLibFormsBrowsingResourceManager;

        [NotNull]
        private static ResourceManager BaseLibFormsBrowsingResourceManager
        {
            get
            {
                // Only the first read creates the manager; later reads return the same instance.
                if (_baseLibFormsBrowsingResourceManager == null)
                {
                    // The base name is looked up in the assembly that defines BrowseDialog; only
                    // the Computer icon comes from this manager.
                    _baseLibFormsBrowsingResourceManager = new ResourceManager(
                        "BriviNex.BaseLib.Forms.Browsing.Resource1",
                        typeof(BrowseDialog).GetAssembly());
                }
                return _baseLibFormsBrowsingResourceManager;
            }
        }

        [CanBeNull]
        private static ResourceManager _easyOpcFormsResourceManager;

        /// <summary>
        /// Same lazy pattern over the EasyOpc resources in the assembly of OpcBrowseDialog, which
        /// supply every image except Computer.
        /// </summary>
        [NotNull]
        private static ResourceManager EasyOpcFormsResourceManager
        {
            get
            {
                if (_easyOpcFormsResourceManager == null)
                {
                    _easyOpcFormsResourceManager = new ResourceManager(
                        "BriviNex.EasyOpc.Properties.Resources",
                        typeof(OpcBrowseDialog).GetAssembly());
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
        /// Draws a representation of the value in an instance of the <see cref="OpcElementType"/> type
        /// via this editor.
        /// </summary>
        /// <param name="e">
        /// Provides information used for painting the representation. (This parameter may not be <b>null</b>.)
        /// </param>
        [SecuritySafeCritical]
        public override void PaintValue(PaintValueEventArgs e)
        {
            Always.RequiresNotNull(e, nameof(e));

            // Get the element type
            // ReSharper disable once HeuristicUnreachableCode
            OpcElementType elementType;
            // Any other value, null included, is painted by the base class.
            if(e.Value is OpcElementType)
                elementType = (OpcElementType)e.Value;
            else
            {
                base.PaintValue(e);
                return;
            }

            // Obtain the image
            Bitmap image = null;
            // Each case loads one resource as a Bitmap; an element type without a case leaves
            // image null.
            switch (elementType)
            {
                case OpcElementType.Computer:
                    image = BitmapUtilities.FromIcon((Icon)BaseLibFormsBrowsingResourceManager.GetObject("Computer"));
                    break;

                case OpcElementType.Server:
                    image = BitmapUtilities.FromIcon((Icon)EasyOpcFormsResourceManager.GetObject("Wheel"));
                    break;

                case OpcElementType.ItemWithMetadata:
                    image = BitmapUtilities.FromIcon((Icon)EasyOpcFormsResourceManager.GetObject("tag_green"));
                    break;

                case OpcElementType.Properties:
                    image = BitmapUtilities.FromIcon((Icon)EasyOpcFormsResourceManager.GetObject("Properties"));
                    break;

                // This resource is stored as a bitmap rather than an icon, so it is cast directly.
                case OpcElementType.Group:
                    image = ((Bitmap)EasyOpcFormsResourceManager.GetObject("route"));
                    break;

                case OpcElementType.GroupsContainer:
                    image = BitmapUtilities.FromIcon((Icon)EasyOpcFormsResourceManager.GetObject("File_Types_Default_Document"));
                    break;

                case OpcElementType.Branch:
                case OpcElementType.SimpleContainerBranch:
                    image = BitmapUtilities.FromIcon((Icon)EasyOpcFormsResourceManager.GetObject("flag_orange"));
                    break;

                case OpcElementType.Item:
                // Like Group, this shared resource is cast to Bitmap directly, with no icon
                // conversion.
                case OpcElementType.ComplexContainerBranch:
                    image = ((Bitmap)EasyOpcFormsResourceManager.GetObject("flag_orange_icon"));
                    break;

                case OpcElementType.ItemWithAttributes:
                    image = BitmapUtilities.FromIcon((Icon)EasyOpcFormsResourceManager.GetObject("attributes_display"));
                    break;

                case OpcElementType.ServerMessage:
                    image = BitmapUtilities.FromIcon((Icon)EasyOpcFormsResourceManager.GetObject("Chat_orange"));
                    break;
            }

            // Reached for element types not listed in the switch.
            if (image == null)
            {
                base.PaintValue(e);
                return;
            }

            // The square is as tall as the bounds and centered horizontally: Left 0, Width 20,
            // Height 16 gives a 16 by 16 square starting at 2. When Height exceeds Width the
            // offset is negative, so Width 10, Height 16 starts at -3.
            var bounds = e.Bounds;

            // Make square out of the bounding rectangle, centering it as well
            bounds = new Rectangle(bounds.Left + (bounds.Width - bounds.Height)/2, bounds.Top, bounds.Height, bounds.Height);
            // Make the image transparent and paint it
            image.MakeTransparent();
            // The image is released before falling back, as nothing can be drawn without a
            // Graphics.
            if (e.Graphics == null)
            {
                image.Dispose();
                base.PaintValue(e);
                return;
            }
            e.Graphics.DrawImage(image, bounds);
            // Disposed after every draw; the next paint loads the image from the resources again.
            image.Dispose();
        }
    }
}
