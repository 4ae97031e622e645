// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Interaction): a context-menu
// command whose Execute event runs in the context of the last menu update.
using System;
using System.Windows.Input;

namespace Microsoft.Windows.Design.Interaction
{
    /// <summary>A context-menu command. Its <see cref="Command"/> raises <see cref="Execute"/> and changes no state itself.</summary>
    public class MenuAction : MenuBase
    {
        private bool _checkable;
        private bool _checked;
        private bool _enabled = true;
        private bool _visible = true;

        public MenuAction(string displayName)
        {
            DisplayName = displayName;
            Command = new ExecuteCommand(this);
        }

        /// <summary>Shown with a check mark when true.</summary>
        public bool Checkable
        {
            get => _checkable;
            set => Set(ref _checkable, value, nameof(Checkable));
        }

        public bool Checked
        {
            get => _checked;
            set => Set(ref _checked, value, nameof(Checked));
        }

        public bool Enabled
        {
            get => _enabled;
            set => Set(ref _enabled, value, nameof(Enabled));
        }

        public bool Visible
        {
            get => _visible;
            set => Set(ref _visible, value, nameof(Visible));
        }

        /// <summary>The command a menu item invokes.</summary>
        public ICommand Command { get; }

        /// <summary>Raised when the action is chosen.</summary>
        public event EventHandler<MenuActionEventArgs> Execute;

        private sealed class ExecuteCommand : ICommand
        {
            private readonly MenuAction _action;

            public ExecuteCommand(MenuAction action)
            {
                _action = action;
            }

            public event EventHandler CanExecuteChanged
            {
                add => CommandManager.RequerySuggested += value;
                remove => CommandManager.RequerySuggested -= value;
            }

            public bool CanExecute(object parameter) => _action.Enabled;

            public void Execute(object parameter) => _action.Execute?.Invoke(_action, new MenuActionEventArgs(_action.Context));
        }
    }
}
