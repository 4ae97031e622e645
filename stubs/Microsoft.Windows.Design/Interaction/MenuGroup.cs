// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Interaction): a group of
// context-menu entries, shown inline or as a submenu.
using System.Collections.ObjectModel;

namespace Microsoft.Windows.Design.Interaction
{
    /// <summary>A group of menu entries; with <see cref="HasDropDown"/> it is a submenu captioned by its display name.</summary>
    public class MenuGroup : MenuBase
    {
        public MenuGroup(string groupName)
        {
            Name = groupName;
            DisplayName = groupName;
        }

        public bool HasDropDown { get; set; }

        public ObservableCollection<MenuBase> Items { get; } = new ObservableCollection<MenuBase>();
    }
}
