using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Shows the dialogs and drop-downs of WinForms type editors used outside a property grid.
    /// </summary>
    internal class WindowsFormsEditorService : IWindowsFormsEditorService
    {
        /// <inheritdoc />
        public void CloseDropDown()
        {
            _dropDownForm?.Hide();
        }

        /// <summary>
        /// Shows the control in the window of <see cref="CreateDropDownForm"/>, until it is closed or loses focus.
        /// </summary>
        public void DropDownControl([NotNull] Control control)
        {
            using (var form = CreateDropDownForm(control))
            {
                form.Deactivate += (sender, e) => CloseDropDown();
                _dropDownForm = form;
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    _dropDownForm = null;
                    // The control belongs to the editor, which may use it again.
                    form.Controls.Remove(control);
                }
            }
        }

        /// <summary>
        /// Creates the drop-down window holding the control: borderless, at the mouse.
        /// </summary>
        [NotNull]
        protected virtual Form CreateDropDownForm([NotNull] Control control)
        {
            var form = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Location = Control.MousePosition,
                ClientSize = new Size(Math.Max(control.Width, 1), Math.Max(control.Height, 1)),
            };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            return form;
        }

        /// <inheritdoc />
        public DialogResult ShowDialog([NotNull] Form dialog) => dialog.ShowDialog();

        [CanBeNull]
        private Form _dropDownForm;
    }
}
