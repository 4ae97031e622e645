// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.PropertyEditing): an editor the
// Properties window shows in a property's row, as a template over the row's PropertyValue.
using System.Windows;

namespace Microsoft.Windows.Design.PropertyEditing
{
    /// <summary>An inline property editor: the Properties window shows <see cref="InlineEditorTemplate"/> with the PropertyValue as DataContext.</summary>
    public class PropertyValueEditor
    {
        public DataTemplate InlineEditorTemplate { get; set; }
    }
}
