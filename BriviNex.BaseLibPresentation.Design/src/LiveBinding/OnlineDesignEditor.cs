/*
 * Supplies only an inline editor template, looked up by key in its own EditorResources instance,
 * and adds no dialog or other behavior of its own.
 */
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.LiveBinding
{
    internal class OnlineDesignEditor : PropertyValueEditor
    {
        public OnlineDesignEditor()
        {
            InlineEditorTemplate = _editorResources["OnlineDesignEditorTemplate"] as System.Windows.DataTemplate;
        }

        [NotNull]
        private readonly EditorResources _editorResources = new EditorResources();
    }
}
