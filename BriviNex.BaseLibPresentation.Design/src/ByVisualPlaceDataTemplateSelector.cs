using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Template selector that selects templates based on the visual place of the element (when used in collection editor or elsewhere).
    /// </summary>
    internal class ByVisualPlaceDataTemplateSelector : DataTemplateSelector
    {
        [NotNull]
        private readonly EditorResources _editorResources = new EditorResources();

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.
        /// </returns>
        public override DataTemplate? SelectTemplate(object item, DependencyObject container)
        {
            // Inside a collection editor a placeholder template is shown instead of the full
            // extensions editor.
            if (container != null && WpfPropertiesWindowUtilities.OwnerIsCollectionEditor(container))
                return _editorResources["IsNotSupportedInCollectionEditorTemplate"] as DataTemplate;
            return _editorResources["ExtensionsEditorContentTemplate"] as DataTemplate;
        }


        [UsedImplicitly]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Class Invariants")]
        private void ObjectInvariant()
        {
        }
    }
}
