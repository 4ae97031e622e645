// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Interaction): an entry of a
// designer context menu.
using System.ComponentModel;

namespace Microsoft.Windows.Design.Interaction
{
    /// <summary>A context-menu entry: an action or a group. Notifies changes so menus can follow.</summary>
    public abstract class MenuBase : INotifyPropertyChanged
    {
        private string _displayName;
        private string _name;

        /// <summary>The text shown.</summary>
        public string DisplayName
        {
            get => _displayName;
            set => Set(ref _displayName, value, nameof(DisplayName));
        }

        /// <summary>The identifying name.</summary>
        public string Name
        {
            get => _name;
            set => Set(ref _name, value, nameof(Name));
        }

        /// <summary>The editing context of the last menu update.</summary>
        public EditingContext Context { get; internal set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Stores the value and raises PropertyChanged when it changed.</summary>
        protected void Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
