/*
 * Builds a browse dialog from an IBrowseSupport: a tree of branches, a list of the selected
 * branch's leaves, an information pane and a status line. Setup takes the source, presentation and
 * options from the support, seeds the tree with one root node and selects the support's current
 * path. Children are loaded lazily on expand, or when a branch is shown, and are cached per tree
 * node in _leaves until Refresh clears that entry. Tree and list selection events drive
 * ShowLeaves, ShowInformation and UpdateState, which enables OK, Up, Back and Forward. After
 * closing, CurrentPath is frozen so callers can read the final choice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.Browsing;
using BriviNex.BaseLib.Forms.Browsing.Generalized.Internal;
using BriviNex.BaseLib.Forms.Common;
using BriviNex.BaseLib.Media;

namespace BriviNex.BaseLib.Forms.Browsing.Parts
{
    /// <summary>
    /// The form of the browse dialogs: a tree of branches, the list of the current branch's leaves and the
    /// information about the current node.
    /// </summary>
    public class BrowseNodesForm : Form, IBrowsePresentationHost
    {
        /// <summary>
        /// Media type requested from a ContentObject so node information can be shown as rich text
        /// instead of plain text.
        /// </summary>
        private const string RichTextMediaType = "application/rtf";

        private readonly ToolStrip _toolStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        private readonly ToolStripButton _backButton = new ToolStripButton("\u2190");
        private readonly ToolStripButton _forwardButton = new ToolStripButton("\u2192");
        private readonly ToolStripButton _upButton = new ToolStripButton("\u2191");
        private readonly ToolStripButton _refreshButton = new ToolStripButton("\u21BB");
        private readonly ToolStripDropDownButton _toolsButton = new ToolStripDropDownButton("\u2026");
        private readonly Panel _treePanel = new Panel { Dock = DockStyle.Left };
        private readonly Label _treeLabel = new Label { Dock = DockStyle.Top, Height = 18 };
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly Panel _listPanel = new Panel { Dock = DockStyle.Fill };
        private readonly Label _listLabel = new Label { Dock = DockStyle.Top, Height = 18 };
        private readonly ListView _list = new ListView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true };
        private readonly Panel _informationPanel = new Panel { Dock = DockStyle.Bottom };
        private readonly Label _informationLabel = new Label { Dock = DockStyle.Top, Height = 18 };
        private readonly RichTextBox _informationBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };
        private readonly Label _statusLabel = new Label { Dock = DockStyle.Bottom, Height = 18 };
        private readonly Button _okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
        private readonly Button _cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        private readonly ImageList _smallImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        private readonly ImageList _largeImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        /// <summary>
        /// Leaves of each tree node that has been loaded; a key being present is also the marker
        /// LoadChildren and RefreshBranch use to mean "children already fetched".
        /// </summary>
        private readonly Dictionary<TreeNode, List<object>> _leaves = new Dictionary<TreeNode, List<object>>();
        /// <summary>
        /// Branches visited before the current one; OnTreeSelected pushes onto it and Navigate
        /// moves nodes between the two stacks.
        /// </summary>
        private readonly Stack<TreeNode> _backHistory = new Stack<TreeNode>();
        private readonly Stack<TreeNode> _forwardHistory = new Stack<TreeNode>();

        private IBrowseSupport _support;
        private IBrowseable _browseable;
        private INodePresentation _nodePresentation;
        private IBrowsePresentation _presentation = DefaultBrowsePresentation.Instance;
        private BrowseNodesControlOptions _options = new BrowseNodesControlOptions();
        /// <summary>
        /// The tree node whose leaves fill the list; ShowLeaves compares against it to skip
        /// rebuilding the list, and OnTreeSelected pushes it as the previous position.
        /// </summary>
        private TreeNode _listBranch;
        /// <summary>
        /// Set while the selection changes through Back, Forward or programmatic selection, so
        /// OnTreeSelected records no history for those changes.
        /// </summary>
        private bool _navigating;
        /// <summary>
        /// Null while the form is open; set at closing to the path then selected, after which
        /// CurrentPath returns it and selection handlers do nothing.
        /// </summary>
        private List<object> _closedPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseNodesForm"/> class.
        /// </summary>
        public BrowseNodesForm()
        {
            Size = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            _okButton.Anchor = _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // The buttons are placed from the panel's initial width and anchored to the right, so
            // they keep their distance from the right edge when the panel is resized.
            _cancelButton.Location = new Point(buttonPanel.Width - _cancelButton.Width - 8, 6);
            _okButton.Location = new Point(_cancelButton.Left - _okButton.Width - 8, 6);
            buttonPanel.Controls.AddRange(new Control[] { _okButton, _cancelButton });
            _toolStrip.Items.AddRange(new ToolStripItem[] { _backButton, _forwardButton, _upButton, _refreshButton, _toolsButton });
            _treePanel.Controls.AddRange(new Control[] { _tree, _treeLabel });
            _listPanel.Controls.AddRange(new Control[] { _list, _listLabel });
            _informationPanel.Controls.AddRange(new Control[] { _informationBox, _informationLabel });
            // Docked controls are laid out from the last in this collection to the first, so the
            // button panel, status line and information pane take the bottom edge and the tool
            // strip the top before the tree panel takes the left; the Fill list panel, placed
            // first, gets the space that remains.
            Controls.AddRange(new Control[]
            {
                _listPanel, new Splitter { Dock = DockStyle.Left }, _treePanel, _toolStrip, _informationPanel,
                _statusLabel, buttonPanel,
            });
            AcceptButton = _okButton;
            CancelButton = _cancelButton;

            // Expanding a node fetches its children; the empty placeholder child added by
            // LoadChildren is what makes the expand button appear before anything is loaded.
            _tree.BeforeExpand += (sender, e) => LoadChildren(e.Node);
            _tree.AfterSelect += (sender, e) => OnTreeSelected(e.Node);
            _list.SelectedIndexChanged += (sender, e) => OnListSelected();
            // Double-clicking acts as OK only when UpdateState has enabled it; the OK button's
            // DialogResult then closes the form.
            _list.DoubleClick += (sender, e) => { if (_okButton.Enabled) _okButton.PerformClick(); };
            _backButton.Click += (sender, e) => Navigate(_backHistory, _forwardHistory);
            _forwardButton.Click += (sender, e) => Navigate(_forwardHistory, _backHistory);
            // Setting the parent fires AfterSelect, which updates the list and state; at the root
            // the parent is null.
            _upButton.Click += (sender, e) => _tree.SelectedNode = _tree.SelectedNode?.Parent;
            _refreshButton.Click += (sender, e) => RefreshBranch(_tree.SelectedNode);
        }

        /// <summary>
        /// Gets the path of the current node, from the root: the selected tree node, then the selected leaf, if any.
        /// Once the form is closed, the path at closing.
        /// </summary>
        public IEnumerable<object> CurrentPath
        {
            get
            {
                // Once closed, the snapshot is returned because the controls may have lost their
                // selection.
                if (_closedPath != null)
                    return _closedPath;
                var path = BranchPath(_tree.SelectedNode);
                // Only the first selected list item is appended, even when several leaves are
                // selected.
                if (_list.SelectedItems.Count > 0)
                    path.Add(_list.SelectedItems[0].Tag);
                return path;
            }
        }

        /// <summary>
        /// Configures the form from a browse support: loads the tree from the first node of its current path and
        /// selects that path.
        /// </summary>
        /// <param name="browseSupport">The browse support.</param>
        /// <param name="refreshAppearance">True to apply the presentation (texts, icons, layout) as well.</param>
        public void Setup([NotNull] IBrowseSupport browseSupport, bool refreshAppearance)
        {
            _support = browseSupport;
            _browseable = browseSupport.CreateBrowseable();
            _nodePresentation = browseSupport.CreateNodePresentation();
            // Options must be in place before ApplyAppearance, which reads them, and before the
            // tree is loaded, since LoadChildren checks ShowNumberOfChildrenInNodesTree.
            _options = browseSupport.CreateControlOptions();
            _list.MultiSelect = browseSupport.MultiSelect;
            if (refreshAppearance)
                ApplyAppearance();

            // Clearing all cached state lets Setup be called again on the same form with another
            // support.
            _closedPath = null;
            _tree.Nodes.Clear();
            _leaves.Clear();
            _listBranch = null;
            var path = browseSupport.CurrentPath.ToList();
            // The first element of the current path becomes the only root; with an empty path a
            // new RootBrowseNode is used, which RootNodePresentation can name.
            var root = MakeTreeNode(path.FirstOrDefault() ?? new RootBrowseNode());
            _tree.Nodes.Add(root);
            LoadChildren(root);
            if (_options.ExpandAllBranchesAfterShowForm)
                root.ExpandAll();
            else
                root.Expand();
            // The path must be root-first: SelectPath starts matching at its second element, below
            // the root.
            SelectPath(path);
            if (browseSupport.MultiSelect)
                foreach (var selectedPath in browseSupport.SelectedNodePaths)
                    SelectLeaf(selectedPath.LastOrDefault());
        }

        /// <summary>
        /// Keeps the selection as it is at closing: the controls may drop it while their windows are destroyed.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base call runs FormClosing handlers first, so the snapshot is taken only if none
            // of them cancelled the close.
            base.OnFormClosing(e);
            if (!e.Cancel)
                _closedPath = CurrentPath.ToList();
        }

        private void ApplyAppearance()
        {
            _presentation = _support.CreateBrowsePresentation();
            Text = _presentation.GetText(BrowseNodesTextId.WindowTitleText);

            // The first allowed view is chosen in the order Details, List, Small Icon, Large Icon;
            // when none is allowed, Large Icon is used.
            var view = _options.ListAllowViewDetails ? BrowseNodesFormViews.Details
                : _options.ListAllowViewList ? BrowseNodesFormViews.List
                : _options.ListAllowViewSmallIcon ? BrowseNodesFormViews.SmallIcon : BrowseNodesFormViews.LargeIcon;
            _list.View = view == BrowseNodesFormViews.Details ? View.Details
                : view == BrowseNodesFormViews.List ? View.List
                : view == BrowseNodesFormViews.SmallIcon ? View.SmallIcon : View.LargeIcon;
            var column = _presentation.GetDisplayNameColumnParameters(view);
            _list.Columns.Clear();
            _list.Columns.Add(column.HeaderText, column.Width);

            _smallImages.Images.Clear();
            _largeImages.Images.Clear();
            // Small images are sized from the first layout rectangle of the chosen view, large
            // ones always from the Large Icon layout; each layout must have at least one
            // rectangle.
            _smallImages.ImageSize = _presentation.GetIconLayout(view, BrowseImageSize.Small).First().Size;
            _largeImages.ImageSize = _presentation.GetIconLayout(BrowseNodesFormViews.LargeIcon, BrowseImageSize.Large).First().Size;
            // State icons are added under the name of their icon ID, the same naming ImageKey
            // falls back to for nodes without an image of their own.
            foreach (var stateIcon in _presentation.GetDefaultIcons())
                AddImage(stateIcon.IconId.ToString(), stateIcon.Icon.Icon.ToBitmap());
            var presentationOptions = _presentation.GetPresentationOptions();
            _tree.ShowNodeToolTips = _list.ShowItemToolTips = presentationOptions.ShowNodeToolTips;
            _tree.ImageList = _options.ShowImagesInNodesTree ? _smallImages : null;
            _list.SmallImageList = _options.ShowImagesInNodesList ? _smallImages : null;
            _list.LargeImageList = _options.ShowImagesInNodesList ? _largeImages : null;
            _tree.ShowPlusMinus = _options.ShowTreeExpandAndShowThisLevelButtons;

            _toolStrip.Visible = _options.ShowToolBar;
            _toolStrip.Dock = _options.ToolBarLocation == BrowseNodesToolBarLocation.Right ? DockStyle.Right : DockStyle.Top;
            // A vertical tool bar gets square buttons of ToolBarVerticalHeight, since auto-sized
            // items would size to their arrow glyphs.
            if (_toolStrip.Dock == DockStyle.Right)
            {
                _toolStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                foreach (ToolStripItem item in _toolStrip.Items)
                {
                    item.AutoSize = false;
                    item.Size = new Size(_options.ToolBarVerticalHeight, _options.ToolBarVerticalHeight);
                }
            }
            _backButton.Visible = _options.ShowBackwardButton;
            _forwardButton.Visible = _options.ShowForwardButton;
            _upButton.Visible = _options.ShowUpButton;
            _refreshButton.Visible = _options.ShowRefreshButton;
            _toolsButton.Visible = _options.ShowToolsButton;
            _toolsButton.DropDownItems.Clear();
            // The presentation's menu items receive this form as host so they can read CurrentPath
            // when clicked.
            _toolsButton.DropDownItems.AddRange(_presentation.GetToolMenuItems(this, view).ToArray());

            var informationItem = new ToolStripMenuItem(_presentation.GetText(BrowseNodesTextId.TurnNodeInformationPaneOnOffToolStripMenuItemText))
            {
                ToolTipText = _presentation.GetText(BrowseNodesTextId.TurnNodeInformationPaneOnOffToolStripMenuItemToolTipText),
                CheckOnClick = true,
                Checked = _options.ShowNodeInformationBox,
            };
            // The list's context menu lets the user show or hide the information pane; its initial
            // check state mirrors ShowNodeInformationBox.
            informationItem.CheckedChanged += (sender, e) => _informationPanel.Visible = informationItem.Checked;
            _list.ContextMenuStrip = new ContextMenuStrip();
            _list.ContextMenuStrip.Items.Add(informationItem);

            _treePanel.Visible = _options.ShowTreeWithBranches;
            // A negative width is a percentage of the current client width: with the default -40
            // and a client width of 600, the tree panel gets 600 * 40 / 100 = 240 pixels.
            _treePanel.Width = _options.TreeBoxWidth < 0 ? ClientSize.Width * -_options.TreeBoxWidth / 100 : _options.TreeBoxWidth;
            _listPanel.Visible = _options.ShowListWithLeaves;
            _informationPanel.Visible = _options.ShowNodeInformationBox;
            _informationPanel.Height = _options.NodeInformationBoxHeight;
            _informationLabel.Visible = _options.ShowNodeInformationLabel;
            _statusLabel.Visible = _options.ShowStatusInformation;
        }

        private void AddImage(string key, Image image)
        {
            // Each image is added to both lists under the same key so an item's ImageKey resolves
            // in every list view.
            _smallImages.Images.Add(key, image);
            _largeImages.Images.Add(key, image);
        }

        [NotNull]
        private string NodeText([NotNull] object node) => _nodePresentation?.GetText(node) ?? node.ToString();

        [NotNull]
        private string ImageKey([NotNull] object parentNode, [NotNull] object node)
        {
            // A node without its own image falls back to the Branch or Leaf icon key, decided by
            // IsBranch against the given parent.
            var image = _nodePresentation?.GetImage(node);
            if (image == null)
                return (_browseable.IsBranch(parentNode, node) ? BrowseNodesFormIcon.Branch : BrowseNodesFormIcon.Leaf).ToString();
            // The key comes from the identity hash of the Image object, so one instance shared by
            // many nodes is stored only once.
            var key = "image" + RuntimeHelpers.GetHashCode(image).ToString(CultureInfo.InvariantCulture);
            if (!_smallImages.Images.ContainsKey(key))
                AddImage(key, image);
            return key;
        }

        [NotNull]
        private TreeNode MakeTreeNode([NotNull] object node, object parentNode = null)
        {
            var text = NodeText(node);
            // The root has no parent, so it is passed as its own parent to IsBranch.
            var key = ImageKey(parentNode ?? node, node);
            return new TreeNode(text) { Tag = node, Name = text, ToolTipText = text, ImageKey = key, SelectedImageKey = key };
        }

        private void LoadChildren([NotNull] TreeNode treeNode)
        {
            // Already loaded nodes return at once; RefreshBranch removes the entry to force a
            // reload.
            if (_leaves.ContainsKey(treeNode))
                return;
            var node = treeNode.Tag;
            _browseable.BrowseBranches(node, null, out var branches, out var branchExceptions);
            _browseable.BrowseLeaves(node, null, out var leaves, out var leafExceptions);
            var leafList = leaves.ToList();
            // The leaf list is cached before the children are built, so the nested LoadChildren
            // calls for counts see the parent as loaded.
            _leaves[treeNode] = leafList;
            ShowExceptions(branchExceptions.Concat(leafExceptions));

            // Clearing removes the empty placeholder child that made the node expandable.
            treeNode.Nodes.Clear();
            var children = branches.ToList();
            // When terminal nodes belong in the tree, this branch's leaves are added after its
            // branches as tree children.
            var terminalNodes = _support.TerminalNodePlace == BrowseTerminalNodePlace.Tree ? leafList : new List<object>();
            foreach (var child in children.Concat(terminalNodes))
            {
                var childTreeNode = MakeTreeNode(child, node);
                _browseable.HasChildren(child, out var hasBranches, out var hasLeaves, out var exceptions);
                ShowExceptions(exceptions);
                // A placeholder child marks nodes that have branches, or leaves when leaves are
                // being placed in the tree here; other children are loaded at once only when their
                // counts are shown.
                if (hasBranches || (hasLeaves && terminalNodes.Count > 0))
                    childTreeNode.Nodes.Add(new TreeNode());
                else if (_options.ShowNumberOfChildrenInNodesTree)
                    LoadChildren(childTreeNode);
                // Children not loaded by now get the "number unknown" suffix after their bare
                // name, which is kept in Name.
                if (_options.ShowNumberOfChildrenInNodesTree && !_leaves.ContainsKey(childTreeNode))
                    childTreeNode.Text = childTreeNode.Name + " " + _presentation.GetText(BrowseNodesTextId.TreeNodeNumberOfChildrenIsUnknownText);
                treeNode.Nodes.Add(childTreeNode);
            }
            if (_options.ShowNumberOfChildrenInNodesTree && (children.Count > 0 || leafList.Count > 0))
            {
                // The text ID depends on which kinds exist: 3 branches and 0 leaves select the
                // branches-only text, formatted with 3 and 0 as its two arguments.
                var id = children.Count == 0 ? BrowseNodesTextId.TreeNodeNumberOfLeavesText
                    : leafList.Count == 0 ? BrowseNodesTextId.TreeNodeNumberOfBranchesText
                    : BrowseNodesTextId.TreeNodeNumberOfBranchesAndLeavesText;
                // Starting from Name keeps the count from being appended twice when the node is
                // reloaded.
                treeNode.Text = treeNode.Name + " " + string.Format(CultureInfo.CurrentCulture, _presentation.GetText(id), children.Count, leafList.Count);
            }
        }

        private void RefreshBranch([CanBeNull] TreeNode treeNode)
        {
            if (treeNode == null)
                return;
            // The source cache is invalidated before re-browsing so the reload fetches fresh
            // children and leaves.
            _browseable.InvalidateCache(treeNode.Tag);
            _leaves.Remove(treeNode);
            LoadChildren(treeNode);
            // Resetting the listed branch defeats the early return in ShowLeaves, so the list is
            // rebuilt even for the branch already shown.
            _listBranch = null;
            ShowLeaves(treeNode);
        }

        private void ShowExceptions([NotNull] IEnumerable<Exception> exceptions)
        {
            // Null exceptions are skipped; when there is no text the status line keeps its
            // previous message.
            var texts = exceptions.Where(exception => exception != null).Select(_presentation.GetExceptionText).ToList();
            if (texts.Count > 0)
                _statusLabel.Text = string.Join("; ", texts);
        }

        private void ShowLeaves([NotNull] TreeNode treeNode)
        {
            if (_listBranch == treeNode)
                return;
            _listBranch = treeNode;
            // Loads on demand, since a branch can be selected before it was ever expanded.
            LoadChildren(treeNode);
            _list.BeginUpdate();
            _list.Items.Clear();
            foreach (var leaf in _leaves[treeNode])
            {
                var text = NodeText(leaf);
                _list.Items.Add(new ListViewItem(text, ImageKey(treeNode.Tag, leaf)) { Tag = leaf, ToolTipText = text });
            }
            _list.EndUpdate();
            // The list label is formatted with the branch's bare name, without any count suffix.
            _listLabel.Text = string.Format(CultureInfo.CurrentCulture, _presentation.GetText(BrowseNodesTextId.NodesListViewLabelFormat), treeNode.Name);
        }

        private void OnTreeSelected([CanBeNull] TreeNode treeNode)
        {
            if (treeNode == null || _closedPath != null)
                return;
            // History is recorded only for user selection changes that actually move to another
            // branch, and any new move discards the forward stack.
            if (!_navigating && _listBranch != null && _listBranch != treeNode)
            {
                _backHistory.Push(_listBranch);
                _forwardHistory.Clear();
            }
            ShowLeaves(treeNode);
            // The tree node's information replaces a leaf's information only when the option asks
            // for it or no leaf is selected.
            if (_options.UpdateNodeInformationFromNodesTree || _list.SelectedItems.Count == 0)
                ShowInformation(treeNode.Tag);
            UpdateState();
        }

        private void OnListSelected()
        {
            if (_closedPath != null)
                return;
            if (_list.SelectedItems.Count > 0)
                ShowInformation(_list.SelectedItems[0].Tag);
            UpdateState();
        }

        private void Navigate([NotNull] Stack<TreeNode> from, [NotNull] Stack<TreeNode> to)
        {
            if (from.Count == 0 || _tree.SelectedNode == null)
                return;
            // The current branch goes onto the opposite stack before the popped one is selected,
            // so Back followed by Forward returns to the start.
            to.Push(_tree.SelectedNode);
            _navigating = true;
            try
            {
                _tree.SelectedNode = from.Pop();
            }
            finally
            {
                _navigating = false;
            }
        }

        private void ShowInformation([CanBeNull] object node)
        {
            if (node == null)
                return;
            _informationLabel.Text = string.Format(CultureInfo.CurrentCulture,
                _presentation.GetText(BrowseNodesTextId.CurrentNodeInformationLabelFormat), NodeText(node));
            var information = _nodePresentation?.GetInformation(node);
            // Rich text is used only when the content offers the RTF media type; anything else is
            // shown through ToString, and null as an empty box.
            if (information is ContentObject content && content.MediaTypes.Contains(RichTextMediaType))
                _informationBox.Rtf = (string)content.GetMedia(RichTextMediaType, PresentationScheme.Default);
            else
                _informationBox.Text = information?.ToString() ?? "";
        }

        private void UpdateState()
        {
            var path = CurrentPath.ToList();
            var node = path.LastOrDefault();
            // The parent passed to IsSelectable is the element before the node; the root has none,
            // so null is passed.
            var parentNode = path.Count > 1 ? path[path.Count - 2] : null;
            var selectable = node != null && _browseable.IsSelectable(parentNode, node) && _support.SelectableFilter(node);
            // OK is enabled for a selectable node, or, with EnabledOkButtonWhenNoSelected,
            // whenever no leaf is selected.
            _okButton.Enabled = selectable || (_options.EnabledOkButtonWhenNoSelected && _list.SelectedItems.Count == 0);
            // TreeNode.Level counts from 0, so Level + 1 is the 1-based level of MinimumLevel:
            // with MinimumLevel 1 the root has level 1, which is not above it, and Up stays
            // disabled there.
            _upButton.Enabled = _tree.SelectedNode != null && _tree.SelectedNode.Level + 1 > _support.MinimumLevel;
            _backButton.Enabled = _backHistory.Count > 0;
            _forwardButton.Enabled = _forwardHistory.Count > 0;
            if (_tree.Nodes.Count > 0)
                _treeLabel.Text = string.Format(CultureInfo.CurrentCulture, _presentation.GetText(BrowseNodesTextId.NodesTreeLabelFormat), _tree.Nodes[0].Name);
        }

        private void SelectPath([NotNull] IList<object> path)
        {
            var current = _tree.Nodes[0];
            for (var i = 1; i < path.Count; i++)
            {
                LoadChildren(current);
                var parentNode = current.Tag;
                // Each step matches through MatchNode against the children of the node reached so
                // far, loading them first if needed.
                var match = current.Nodes.Cast<TreeNode>()
                    .FirstOrDefault(treeNode => treeNode.Tag != null && _browseable.MatchNode(parentNode, treeNode.Tag, path[i]));
                // A step that matches no tree child is taken as a leaf of the current branch: for
                // a path root, A, x where x is a leaf of A, A is selected and x is selected in the
                // list.
                if (match == null)
                {
                    SelectBranch(current);
                    SelectLeaf(path[i]);
                    return;
                }
                current = match;
            }
            SelectBranch(current);
        }

        private void SelectBranch([NotNull] TreeNode treeNode)
        {
            _navigating = true;
            try
            {
                _tree.SelectedNode = treeNode;
                // The handler is also called directly so the list and state are updated even if
                // the tree raises no AfterSelect; the repeated ShowLeaves call then returns early.
                OnTreeSelected(treeNode);
            }
            finally
            {
                _navigating = false;
            }
        }

        private void SelectLeaf([CanBeNull] object leaf)
        {
            // Leaves are matched only among the items of the branch currently listed, and the
            // first match wins.
            var parentNode = _listBranch?.Tag;
            foreach (ListViewItem item in _list.Items)
                if (leaf != null && _browseable.MatchNode(parentNode, item.Tag, leaf))
                {
                    item.Selected = true;
                    item.Focused = true;
                    break;
                }
            // Runs even when nothing matched, so the buttons reflect the selection either way.
            UpdateState();
        }

        [NotNull]
        private static List<object> BranchPath([CanBeNull] TreeNode treeNode)
        {
            var path = new List<object>();
            // Walking up the parents and inserting at the front yields the path root-first.
            for (; treeNode != null; treeNode = treeNode.Parent)
                path.Insert(0, treeNode.Tag);
            return path;
        }
    }
}
