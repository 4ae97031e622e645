/*
 * Shows a UITypeEditor-based property inline through the WpfUITypeEditorTemplate data template
 * from EditorResources, and adds no other behavior.
 */
using JetBrains.Annotations;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Drawing;
using BriviNex.BaseLib.Forms.Common;

namespace BriviNex.BaseLib.Presentation.Design
{
/// <summary>
/// Property editor for UITypeEditor-based editors.
/// </summary>
[UsedImplicitly]
class WpfUITypeEditor : PropertyValueEditor
{
    #region Construction

    /// <summary>
    /// Default constructor.
    /// </summary>
    public WpfUITypeEditor()
    {
        // The as cast leaves the inline template null when the key is missing or is not a
        // DataTemplate.
        InlineEditorTemplate = _editorResources["WpfUITypeEditorTemplate"] as System.Windows.DataTemplate;
    }

    #endregion

    [UsedImplicitly]
    private void ObjectInvariant()
    {
    }

    [NotNull]
    private readonly EditorResources _editorResources = new EditorResources();
}

}
