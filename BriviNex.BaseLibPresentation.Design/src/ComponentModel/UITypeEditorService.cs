/*
 * Hosts a type editor's drop-down in a window placed just below the anchor rectangle on screen, or
 * centred on screen when no anchor is given. The base class shows this window modally and hides it
 * when it loses focus. When creation text is given, a link under the control sets the owner's
 * CreateNewInstance flag and closes the drop-down.
 */
using System.Drawing;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// The editor service for UI type editors run from a <see cref="UITypeEditorButton"/>: drop-downs are shown in a
    /// pop-up under the button's value, with an optional link that asks for a new instance.
    /// </summary>
    internal class UITypeEditorService : WindowsFormsEditorService
    {
        [NotNull]
        private readonly UITypeEditorButton _owner;

        private readonly bool _isDropDownResizable;

        /// <summary>
        /// Screen coordinates; the drop-down opens at its bottom-left corner and is at least as
        /// wide as it, e.g. a 150-wide control under a 200-wide anchor gets 200.
        /// </summary>
        private readonly Rectangle _anchorScreenBounds;

        [CanBeNull]
        private readonly string _instanceCreationText;

        public UITypeEditorService([NotNull] UITypeEditorButton owner, bool isDropDownResizable, Rectangle anchorScreenBounds,
            [CanBeNull] string instanceCreationText)
        {
            _owner = owner;
            _isDropDownResizable = isDropDownResizable;
            _anchorScreenBounds = anchorScreenBounds;
            _instanceCreationText = instanceCreationText;
        }

        protected override Form CreateDropDownForm(Control control)
        {
            var form = new Form
            {
                FormBorderStyle = _isDropDownResizable ? FormBorderStyle.SizableToolWindow : FormBorderStyle.None,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = _anchorScreenBounds.IsEmpty ? FormStartPosition.CenterScreen : FormStartPosition.Manual,
                Location = new Point(_anchorScreenBounds.Left, _anchorScreenBounds.Bottom),
                ClientSize = new Size(System.Math.Max(control.Width, _anchorScreenBounds.Width), control.Height),
            };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            if (_instanceCreationText != null)
            {
                var link = new LinkLabel { Text = _instanceCreationText, Dock = DockStyle.Bottom };
                link.LinkClicked += (sender, e) =>
                {
                    // Set before closing, so the owner sees the flag once the modal drop-down
                    // returns.
                    _owner.CreateNewInstance = true;
                    CloseDropDown();
                };
                form.Controls.Add(link);
                // Grows the form by the link's height so the docked control keeps its own height,
                // e.g. 100 plus a 17-high link gives 117.
                form.Height += link.Height;
            }
            return form;
        }
    }
}
