using System;
using System.ComponentModel;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.EasyOpc.Forms.Browsing
{
    /// <summary>
    /// The common part of the OPC browse dialogs: asks the server for its elements, lists them with
    /// the current value preselected, and takes the user's pick on OK.
    /// </summary>
    [Designer("BriviNex.BaseLib.Design.ConcreteCommonDialogDesigner, " + BaseLib.AssemblyNames.BaseLibVSDesign)]
    [ToolboxItem("BriviNex.EasyOpc.Toolbox.FormsToolboxItem, " + AssemblyNames.EasyOpcVSToolbox)]
    public abstract class OpcBrowseDialog : CommonDialog
    {
        [NotNull]
        private ServerDescriptor _serverDescriptor = new ServerDescriptor();

        /// <summary>
        /// The server to browse. The dialog keeps a copy of what is assigned; the getter returns that copy, which
        /// can be changed in place.
        /// </summary>
        [NotNull]
        public ServerDescriptor ServerDescriptor
        {
            get => _serverDescriptor;
            set => _serverDescriptor = new ServerDescriptor(value);
        }

        /// <summary>
        /// Whether the elements get check boxes; the first checked one is then the pick.
        /// </summary>
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Resets the server, the selection mode and the picked value.
        /// </summary>
        public override void Reset()
        {
            _serverDescriptor = new ServerDescriptor();
            MultiSelect = false;
            Value = null;
        }

        /// <inheritdoc />
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            using (var form = new OpcBrowseForm(Title, MultiSelect))
            {
                try
                {
                    AddNodes(form.Tree.Nodes);
                }
                catch (Exception e) when (e is InvalidOperationException || e is ArgumentException)
                {
                    form.Message.Text = e.Message;
                }

                object value = Value;
                form.Tree.SelectedNode = value == null ? null : OpcBrowseForm.FindNode(form.Tree.Nodes, node => value.Equals(node.Tag));
                if (form.Tree.SelectedNode != null && MultiSelect)
                    form.Tree.SelectedNode.Checked = true;

                if (form.ShowDialog(Control.FromHandle(hwndOwner)) != DialogResult.OK || form.PickedValue == null)
                    return false;
                Value = form.PickedValue;
                return true;
            }
        }

        /// <summary>
        /// The caption of the dialog window.
        /// </summary>
        [NotNull]
        protected abstract string Title { get; }

        /// <summary>
        /// The picked value, as the tag of its node; null when there is none (setting null forgets it).
        /// </summary>
        [CanBeNull]
        protected abstract object Value { get; set; }

        /// <summary>
        /// Asks the server for the elements and adds a node for each, tagged with its value.
        /// </summary>
        protected abstract void AddNodes([NotNull] TreeNodeCollection nodes);
    }
}
