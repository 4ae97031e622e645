using System.Drawing;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace BriviNex.EasyOpc.Forms.Browsing
{
    /// <summary>
    /// The window of the OPC browse dialogs: a tree of what the server returns, a message line,
    /// and OK/Cancel. OK is enabled while an element is picked.
    /// </summary>
    internal sealed class OpcBrowseForm : Form
    {
        private readonly Button _okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };

        public OpcBrowseForm([NotNull] string title, bool multiSelect)
        {
            Text = title;
            ClientSize = new Size(360, 400);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            Tree.CheckBoxes = multiSelect;
            Tree.AfterSelect += (sender, e) => _okButton.Enabled = Picked != null;
            Tree.AfterCheck += (sender, e) => _okButton.Enabled = Picked != null;
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancelButton, _okButton });
            Controls.AddRange(new Control[] { Tree, Message, buttons });
            AcceptButton = _okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The elements; each node's Tag is the value it stands for.
        /// </summary>
        [NotNull]
        public TreeView Tree { get; } = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

        /// <summary>
        /// Tells the user why the tree is empty (e.g. the server could not be asked).
        /// </summary>
        [NotNull]
        public Label Message { get; } = new Label { Dock = DockStyle.Bottom, AutoSize = true, ForeColor = Color.DarkRed };

        /// <summary>
        /// The picked node: the first checked one when check boxes are shown, else the selected one.
        /// </summary>
        [CanBeNull]
        public TreeNode Picked => Tree.CheckBoxes ? FindNode(Tree.Nodes, node => node.Checked) : Tree.SelectedNode;

        /// <summary>
        /// The tag of the node picked when the form closed with OK (the tree forgets its selection on closing);
        /// null otherwise.
        /// </summary>
        [CanBeNull]
        public object PickedValue { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            PickedValue = DialogResult == DialogResult.OK ? Picked?.Tag : null;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Finds the first node, depth first, that matches.
        /// </summary>
        [CanBeNull]
        public static TreeNode FindNode([NotNull] TreeNodeCollection nodes, [NotNull] System.Predicate<TreeNode> match)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = match(node) ? node : FindNode(node.Nodes, match);
                if (found != null)
                    return found;
            }

            return null;
        }
    }
}
