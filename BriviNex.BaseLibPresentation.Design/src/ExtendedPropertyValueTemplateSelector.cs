using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JetBrains.Annotations;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Presentation.Design.LiveBinding;
using BriviNex.BaseLib.Presentation.LiveBinding;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Picks the editor of a row in ExtensionsEditor's list: the row of a <see cref="SetBindingBag"/> gets
    /// <see cref="SetBindingBagEditor"/>'s template and dialog; any other row gets a text box.
    /// </summary>
    internal class ExtendedPropertyValueTemplateSelector : DataTemplateSelector
    {
        [NotNull]
        private readonly EditorResources _editorResources = new EditorResources();

        [NotNull]
        private readonly SetBindingBagEditor _setBindingBagEditor = new SetBindingBagEditor();

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var propertyValue = item as PropertyValue;
            if (propertyValue.GetParentObject<SetBindingBag>(isImmediateParent: true) == null || !(container is ContentPresenter row))
                return _editorResources["DefaultTypeEditorTemplate"] as DataTemplate;
            // No property container hosts the row, so the row carries out the template's "show dialog" command, as
            // the Properties window does for a row of its own.
            row.CommandBindings.Add(new CommandBinding(PropertyValueEditorCommands.ShowDialogEditor, (sender, e) =>
            {
                e.Handled = true;
                _setBindingBagEditor.ShowDialog(((ContentPresenter)sender).Content as PropertyValue, e.OriginalSource as IInputElement);
            }));
            return _setBindingBagEditor.InlineEditorTemplate;
        }
    }
}
