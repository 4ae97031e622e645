// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.PropertyEditing): the commands
// an editor template raises for the Properties window to carry out.
using System.Windows.Input;

namespace Microsoft.Windows.Design.PropertyEditing
{
    /// <summary>Commands that property editor templates send to the Properties window.</summary>
    public static class PropertyValueEditorCommands
    {
        /// <summary>Asks the Properties window to open the row's DialogPropertyValueEditor (its ShowDialog).</summary>
        public static RoutedCommand ShowDialogEditor { get; } = new RoutedCommand(nameof(ShowDialogEditor), typeof(PropertyValueEditorCommands));
    }
}
