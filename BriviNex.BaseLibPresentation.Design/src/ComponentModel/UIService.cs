/*
 * A single shared UI service that makes the currently active WinForms form the owner of dialogs
 * and message boxes. It declines component editors and tool windows by returning false. Every
 * message and error overload ends in one private MessageBox call, which turns a null caption into
 * an empty string. The error overloads add the error icon and use the given message in preference
 * to the exception's.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// The user-interface service of the temporary designer hosts: shows dialogs and messages over the active window.
    /// </summary>
    internal class UIService : IUIService
    {
        /// <summary>
        /// The constructor is private, so callers reach the service through Current. Styles offers
        /// the dialog font and highlight color under the keys "DialogFont" and "HighlightColor".
        /// </summary>
        private UIService()
        {
            Styles = new Hashtable
            {
                { "DialogFont", SystemFonts.DialogFont },
                { "HighlightColor", SystemColors.Highlight },
            };
        }

        /// <summary>Gets the shared instance.</summary>
        [NotNull]
        public static IUIService Current { get; } = new UIService();

        public IDictionary Styles { get; }

        public bool CanShowComponentEditor(object component) => false;

        /// <summary>
        /// Returns null when no form of this application is active.
        /// </summary>
        public IWin32Window GetDialogOwnerWindow() => Form.ActiveForm;

        public void SetUIDirty()
        {
            Form.ActiveForm?.Invalidate(true);
        }

        public bool ShowComponentEditor(object component, IWin32Window parent) => false;

        public DialogResult ShowDialog(Form form) => form.ShowDialog(GetDialogOwnerWindow());

        public void ShowError(string message) => ShowMessage(message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);

        public void ShowError(Exception ex) => ShowError(ex.Message);

        public void ShowError(Exception ex, string message) => ShowError(message ?? ex.Message);

        public void ShowMessage(string message) => ShowMessage(message, null);

        public void ShowMessage(string message, string caption) => ShowMessage(message, caption, MessageBoxButtons.OK);

        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) =>
            ShowMessage(message, caption, buttons, MessageBoxIcon.None);

        public bool ShowToolWindow(Guid toolWindow) => false;

        private DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) =>
            MessageBox.Show(GetDialogOwnerWindow(), message, caption ?? "", buttons, icon);
    }
}
