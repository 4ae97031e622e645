// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.PropertyEditing): a property
// editor with a dialog, opened when the inline template's "show dialog" command runs.
using System.Windows;

namespace Microsoft.Windows.Design.PropertyEditing
{
    /// <summary>A property editor with a dialog, which the design assembly's editor shows.</summary>
    public abstract class DialogPropertyValueEditor : PropertyValueEditor
    {
        /// <summary>Opens the dialog for the property value.</summary>
        public abstract void ShowDialog(PropertyValue propertyValue, IInputElement commandSource);
    }
}
