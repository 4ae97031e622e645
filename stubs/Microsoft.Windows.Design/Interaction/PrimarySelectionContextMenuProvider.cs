// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Interaction): a context menu
// shown for the primary selection.
namespace Microsoft.Windows.Design.Interaction
{
    /// <summary>A context-menu provider whose entries act on the primary selection.</summary>
    public abstract class PrimarySelectionContextMenuProvider : ContextMenuProvider
    {
    }
}
