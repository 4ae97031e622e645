/*
 * Chooses the content template for automatic property value editors: boolean values get the
 * boolean editor template and every other value gets the default one, both read from a private
 * editor resource dictionary.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Design.PropertyEditing;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Template selector for the content of automatic property value editors.
    /// </summary>
    internal class AutoPropertyValueEditorContentTemplateSelector : DataTemplateSelector
    {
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

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Uses the runtime type of the current value, else the declared property type; a bool?
            // property holding true resolves to bool, but holding null resolves to Nullable<bool>
            // and gets the default template.
            Type valueType = (item as PropertyValue)?.Value?.GetType()
                                    ?? (item as PropertyValue)?.ParentProperty?.PropertyType;

            if (valueType == typeof(bool))
            {
                return _editorResources["BooleanTypeEditorTemplate"] as DataTemplate;
            }
            else
            {
                return _editorResources["DefaultTypeEditorTemplate"] as DataTemplate;
            }
        }
    }
}
