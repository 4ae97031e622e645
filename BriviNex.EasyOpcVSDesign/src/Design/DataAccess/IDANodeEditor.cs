using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Drawing.Design;
using BriviNex.BaseLib.Drawing.Extensions;
using BriviNex.BaseLib.Drawing.Utilities;
using BriviNex.BaseLib.ObjectSpace;
using BriviNex.BaseLib.Testing;
using BriviNex.BaseLib.Utilities;
using BriviNex.EasyOpc.DataAccess.Forms.Browsing;
using BriviNex.EasyOpc.DataAccess.ObjectSpace;
using BriviNex.EasyOpc.Forms.Browsing;

namespace BriviNex.EasyOpc.Design.DataAccess
{

/// <summary>
/// Type editor for <see cref="IDANode"/> properties.
/// </summary>
[Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
public class IDANodeEditor : CommonUITypeEditor
{
    /// <summary>
    /// Retrieves the icons from BriviNex.EasyOpcForms.dll, which is mapped local resource manager.
    /// </summary>
    [CanBeNull]
    private static System.Resources.ResourceManager? _easyOpcFormsResourceManager;

    /// <summary>
    /// Access to EasyOpcForms resources in BriviNex.EasyOpcForms.dll.
    /// </summary>
    [NotNull]
    private static System.Resources.ResourceManager EasyOpcFormsResourceManager =>
        _easyOpcFormsResourceManager ??
        (_easyOpcFormsResourceManager =
            new System.Resources.ResourceManager(
                        "BriviNex.EasyOpc.Properties.Resources",
                        TypeUtilities.GetAssembly(typeof(OpcBrowseDialog))
                    ));

    /// <summary>
    /// Indicates whether this editor supports painting a representation of an object's value.
    /// </summary>
    public override bool GetPaintValueSupported(ITypeDescriptorContext? context)
    {
        return true;
    }

    /// <summary>
    /// Paints a representation of the value of an object using the specified <see cref="T:System.Drawing.Design.PaintValueEventArgs"/>.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Drawing.Design.PaintValueEventArgs"/> that indicates what to paint 
    /// and where to paint.</param>
    [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework",
        MessageId = "BriviNex.BaseLib.Drawing.Extensions.ImageExtension.MakeGrayscale3(System.Drawing.Image)", Justification = "Approved OAPRS-11923.")]
    [System.Security.SecuritySafeCritical]
    public override void PaintValue(PaintValueEventArgs e)
    {
        Always.RequiresNotNull(e, nameof(e));

        if (!(e.Value is IDANode node))
        {
            base.PaintValue(e);
            return;
        }

        DANodeKind nodeKind = node.NodeKind;

        Bitmap? imageOrNull = null;
        switch (nodeKind)
        {
            case DANodeKind.Leaf:
                imageOrNull = ((Icon)EasyOpcFormsResourceManager.GetObject("tag_green"))!.FromIcon();
                break;
            case DANodeKind.Branch:
                imageOrNull = ((Icon)EasyOpcFormsResourceManager.GetObject("Places_folder_green"))!.FromIcon();
                break;
            case DANodeKind.Multiple:
                imageOrNull = ((Icon)EasyOpcFormsResourceManager.GetObject("Places_folder_green_square_little_filled_black"))!.FromIcon();
                break;
        }

        if (imageOrNull is null)
        {
            base.PaintValue(e);
            return;
        }

        // The name check needs INode, and a node without it is painted by the base class even
        // though an icon was found.
        if (!(e.Value is INode genericNode))
        {
            imageOrNull.Dispose();
            base.PaintValue(e);
            return;
        }

        // A node whose name is null or empty is drawn in grayscale.
        if (string.IsNullOrEmpty(genericNode.Name))
        {
            using (Bitmap colored = imageOrNull)
                imageOrNull = colored.MakeGrayscale3();
        }

        // Reduce the rectangle to keep the icon square
        Rectangle bounds = e.Bounds;
        bounds = new Rectangle(bounds.Left + ((bounds.Width - bounds.Height) / 2), bounds.Top, bounds.Height, bounds.Height);

        imageOrNull.MakeTransparent();

        if (e.Graphics is null)
        {
            imageOrNull.Dispose();
            base.PaintValue(e); // Do not know how to paint - do not paint.
            return;
        }

        e.Graphics.DrawImage(imageOrNull, bounds);
        imageOrNull.Dispose();
    }
}

} // namespace BriviNex.EasyOpc.Design.DataAccess
