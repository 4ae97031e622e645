/*
 * Picks the template shown for a designer menu action: checkable actions get a check box template
 * and all others a text block template, both taken from a private editor resource dictionary.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Design.Interaction;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Template selector for <see cref="MenuAction" /> objects.
    /// </summary>
    internal class ElementByMenuActionDataTemplateSelector : DataTemplateSelector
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
            if (item is MenuAction menuAction)
            {
                if (menuAction.Checkable)
                {
                    return _editorResources["CheckBoxMenuActionTemplateKey"] as DataTemplate;
                }
            }

            // Reached for non-checkable actions and for any item that is not a MenuAction, null
            // included, so every item gets a template as long as the key resolves.
            return _editorResources["TextBlockMenuActionTemplateKey"] as DataTemplate;
        }
    }
}
