using JetBrains.Annotations;
using Microsoft.Windows.Design.PropertyEditing;

namespace BriviNex.BaseLib.Presentation.Design
{

/// <summary>
/// Property editor that edits properties with standard values that refer to objects.
/// </summary>
[UsedImplicitly]
class ReferenceStandardValuesEditor : PropertyValueEditor
{
    #region Construction

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ReferenceStandardValuesEditor()
    {
        // If the resource is missing or not a DataTemplate, the template is set to null.
        InlineEditorTemplate = _editorResources["ReferenceStandardValuesEditorTemplate"] as System.Windows.DataTemplate;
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
