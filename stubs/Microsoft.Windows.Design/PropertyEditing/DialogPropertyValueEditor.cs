// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.PropertyEditing): a property
// editor with a dialog, opened when the inline template's "show dialog" command runs.
using System.Windows;

namespace Microsoft.Windows.Design.PropertyEditing
{
    /// <summary>A property editor with a dialog; the base dialog shows <see cref="DialogEditorTemplate"/> in a window.</summary>
    public class DialogPropertyValueEditor : PropertyValueEditor
    {
        public DataTemplate DialogEditorTemplate { get; set; }

        /// <summary>Opens the dialog for the property value.</summary>
        public virtual void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
        {
            new Window
            {
                Title = propertyValue?.ParentProperty.PropertyName,
                Content = propertyValue,
                ContentTemplate = DialogEditorTemplate,
                SizeToContent = SizeToContent.WidthAndHeight,
            }.ShowDialog();
        }
    }
}
