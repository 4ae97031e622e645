using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.LiveBinding;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// The dialog of the <see cref="Design.BindingBagEditor"/>: it lists the bindings, adds bindings of the types
    /// the editor offers, removes them, and edits the properties of the selected one.
    /// </summary>
    public class BindingBagEditorForm: Form
    {
        [NotNull]
        private readonly Container _components = new Container();
        [NotNull]
        private readonly ComboBox _newItemTypeComboBox;
        [NotNull]
        private readonly Button _addButton;
        [NotNull]
        private readonly Button _removeButton;
        [NotNull]
        private readonly ListView _bindingListView;
        [NotNull]
        private readonly PropertyGrid _propertyGrid;

        /// <summary>
        /// The types offered in the combo box, in its order.
        /// </summary>
        [NotNull]
        private readonly List<Type> _newItemTypes = new List<Type>();

        /// <summary>
        /// The target each binding had when it entered the dialog, restored after each edit when the target
        /// may not change.
        /// </summary>
        [NotNull]
        private readonly Dictionary<AbstractBinding, IComponent> _fixedTargets = new Dictionary<AbstractBinding, IComponent>();


        /// <summary>
        /// Constructor.
        /// </summary>
        public BindingBagEditorForm()
        {
            _newItemTypeComboBox = new ComboBox { Name = "newItemTypeComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Size = new Size(150, 21), TabIndex = 0 };
            _addButton = new Button { Name = "addButton", Text = "&Add", Location = new Point(168, 11), Size = new Size(60, 23), TabIndex = 1 };
            _removeButton = new Button { Name = "removeButton", Text = "&Remove", Location = new Point(234, 11), Size = new Size(60, 23), TabIndex = 2 };
            _bindingListView = new ListView
            {
                Name = "bindingListView", View = View.List, MultiSelect = false, HideSelection = false,
                Location = new Point(12, 40), Size = new Size(282, 268), TabIndex = 3,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left,
            };
            _propertyGrid = new PropertyGrid
            {
                Name = "propertyGrid", Location = new Point(306, 12), Size = new Size(242, 296), TabIndex = 4, ToolbarVisible = false,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            };
            var okButton = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(392, 320), Size = new Size(75, 23), TabIndex = 5, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(473, 320), Size = new Size(75, 23), TabIndex = 6, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

            _addButton.Click += AddButton_Click;
            _removeButton.Click += RemoveButton_Click;
            _bindingListView.SelectedIndexChanged += (sender, e) => ShowSelectedBinding();
            _propertyGrid.PropertyValueChanged += PropertyGrid_PropertyValueChanged;

            SuspendLayout();
            ClientSize = new Size(560, 355);
            Controls.AddRange(new Control[] { _newItemTypeComboBox, _addButton, _removeButton, _bindingListView, _propertyGrid, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Live Bindings";
            ResumeLayout(false);
        }


        /// <summary>
        /// Gets or sets the bindings being edited; the dialog adds to and removes from this very list.
        /// </summary>
        [CanBeNull, ItemNotNull]
        public List<AbstractBinding> BindingList { get; set; }


        /// <summary>
        /// Gets or sets the editor that creates the new bindings and sites them.
        /// </summary>
        [CanBeNull]
        public BindingBagEditor BindingBagEditor { get; set; }


        /// <summary>
        /// Gets or sets whether the bindings' target may be changed in the dialog.
        /// </summary>
        public bool AllowChangeTarget { get; set; } = true;


        /// <summary>
        /// Fills the dialog from the editor and the binding list.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            string componentName = BindingBagEditor?.Site?.Name;
            if (!string.IsNullOrEmpty(componentName))
                Text += " - " + componentName;

            if (BindingBagEditor != null)
                _newItemTypes.AddRange(BindingBagEditor.GetNewItemTypes());
            foreach (Type newItemType in _newItemTypes)
                _newItemTypeComboBox.Items.Add(newItemType.Name);
            if (_newItemTypes.Count > 0)
                _newItemTypeComboBox.SelectedIndex = 0;
            _addButton.Enabled = _newItemTypes.Count > 0;

            List<AbstractBinding> bindingList = BindingList ?? new List<AbstractBinding>();
            ImageList imageList = AbstractBindingEditor.GetBindingImageList(_newItemTypes.Union(bindingList.Select(binding => binding.GetType())));
            _components.Add(imageList);
            _bindingListView.SmallImageList = imageList;
            foreach (AbstractBinding binding in bindingList)
                AddListItem(binding);
            ShowSelectedBinding();

            base.OnLoad(e);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _components.Dispose();
            base.Dispose(disposing);
        }


        [CanBeNull]
        private AbstractBinding SelectedBinding => _bindingListView.SelectedItems.Count == 0 ? null : (AbstractBinding) _bindingListView.SelectedItems[0].Tag;


        [NotNull]
        private ListViewItem AddListItem([NotNull] AbstractBinding binding)
        {
            _fixedTargets[binding] = binding.ValueTarget.TargetComponent;
            var listViewItem = new ListViewItem(GetItemText(binding)) { Tag = binding, ImageKey = binding.GetType().Name };
            _bindingListView.Items.Add(listViewItem);
            return listViewItem;
        }


        /// <summary>
        /// The binding's name, followed by its target's name when it has one, e.g. "pointBinding1 (textBox1)".
        /// </summary>
        [NotNull]
        private static string GetItemText([NotNull] AbstractBinding binding)
        {
            string text = binding.Site?.Name ?? binding.GetType().Name;
            string targetName = binding.ValueTarget.TargetComponent?.Site?.Name;
            return targetName == null ? text : text + " (" + targetName + ")";
        }


        private void ShowSelectedBinding()
        {
            _propertyGrid.SelectedObject = SelectedBinding;
            _removeButton.Enabled = SelectedBinding != null;
        }


        private void AddButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            if ((BindingBagEditor == null) || (BindingList == null) || (_newItemTypeComboBox.SelectedIndex < 0))
                return;
            object item = BindingBagEditor.CreateItem(_newItemTypes[_newItemTypeComboBox.SelectedIndex]);
            BindingBagEditor.OnAddingItem(item);
            var binding = (AbstractBinding) item;
            BindingList.Add(binding);
            AddListItem(binding).Selected = true;
            ShowSelectedBinding();
        }


        private void RemoveButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            AbstractBinding binding = SelectedBinding;
            if (binding == null)
                return;
            BindingList?.Remove(binding);
            _fixedTargets.Remove(binding);
            // A removed binding leaves the designer's container, so that it is not kept as a stray component.
            binding.Site?.Container?.Remove(binding);
            _bindingListView.Items.Remove(_bindingListView.SelectedItems[0]);
            ShowSelectedBinding();
        }


        private void PropertyGrid_PropertyValueChanged([NotNull] object sender, [NotNull] PropertyValueChangedEventArgs e)
        {
            AbstractBinding binding = SelectedBinding;
            if (binding == null)
                return;
            if (!AllowChangeTarget && (binding.ValueTarget.TargetComponent != _fixedTargets[binding]))
            {
                binding.ValueTarget.TargetComponent = _fixedTargets[binding];
                _propertyGrid.Refresh();
            }
            _bindingListView.SelectedItems[0].Text = GetItemText(binding);
        }
    }
}
