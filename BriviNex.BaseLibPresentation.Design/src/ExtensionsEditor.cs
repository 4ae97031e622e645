/*
 * Property value editor that shows the extensions editor template inline, read from a private
 * editor resource dictionary created per instance.
 */
using System.Windows;
using Microsoft.Windows.Design.PropertyEditing;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    internal class ExtensionsEditor : PropertyValueEditor
    {
        #region Construction and destruction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ExtensionsEditor()
        {
            // The resource lookup yields null if the key is absent or its resource is not a
            // DataTemplate, which leaves the editor without an inline template.
            InlineEditorTemplate =
                _editorResources["ExtensionsEditorTemplate"] as DataTemplate;
        }

        #endregion

        /// <summary>
        /// Invariant method.
        /// </summary>
        [Contracts.ContractInvariantMethod]
        [UsedImplicitly]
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
