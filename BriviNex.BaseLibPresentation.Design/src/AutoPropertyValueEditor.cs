using System.Windows;
using Microsoft.Windows.Design.PropertyEditing;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Property value editor for automatically created editors.
    /// </summary>
    internal class AutoPropertyValueEditor : PropertyValueEditor
    {
        #region Construction and destruction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AutoPropertyValueEditor()
        {
            // The template comes from a fresh EditorResources per editor; a missing key or a
            // non-DataTemplate entry leaves InlineEditorTemplate null rather than throwing, so the
            // key must match the resource dictionary exactly.
            InlineEditorTemplate =
                _editorResources["AutoPropertyValueEditorTemplate"] as DataTemplate;
        }

        #endregion

        /// <summary>
        /// Invariant method.
        /// </summary>
        [Contracts.ContractInvariantMethod, UsedImplicitly]
        private void ObjectInvariant()
        {
        }

        /// <summary>
        /// Editor resources dictionary.
        /// </summary>
        [NotNull]
        private readonly EditorResources _editorResources =
            new EditorResources();
    }
}
