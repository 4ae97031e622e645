using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.Browsing;
using BriviNex.BaseLib.Drawing.Extensions;
using BriviNex.BaseLib.Forms.Browsing;
using BriviNex.BaseLib.Forms.Browsing.Generalized.Internal;
using BriviNex.BaseLib.Forms.Browsing.Parts;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Feeds the browsing dialog: items come from Inputs, and the current selection is read from
    /// InputsOutputs. RetrieveToolboxItem turns a chosen path back into an item.
    /// </summary>
    internal class ToolboxBrowseSupport : IDisposable, IBrowseSupport
    {
        [NotNull]
        private readonly ToolboxBrowseInputs _inputs;

        [NotNull]
        private readonly ToolboxBrowseInputsOutputs _inputsOutputs;

        private bool _disposed;

        /// <summary>
        /// Holds the last path handed to RetrieveToolboxItem. CurrentPath returns it unchanged
        /// while it still ends at the current item, so the dialog reselects the same node instance.
        /// </summary>
        [CanBeNull]
        private IEnumerable<object> _lastCurrentPath;

        /// <summary>
        /// Cached together with _lastToolboxItems, and reused only while Inputs.ToolboxItems is the
        /// same sequence instance.
        /// </summary>
        [CanBeNull]
        private ToolboxBrowseable _lastToolboxBrowseable;

        [CanBeNull]
        private IEnumerable<ToolboxItem> _lastToolboxItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxBrowseSupport"/> class.
        /// </summary>
        public ToolboxBrowseSupport([NotNull] ToolboxBrowseInputs inputs, [NotNull] ToolboxBrowseInputsOutputs inputsOutputs)
        {
            this._inputs = inputs;
            this._inputsOutputs = inputsOutputs;
        }

        /// <inheritdoc/>
        ~ToolboxBrowseSupport()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Inputs for the particular values of this instance.
        /// </summary>
        [NotNull]
        public ToolboxBrowseInputs Inputs
        {
            [Pure]
            get { return this._inputs; }
        }

        /// <summary>
        /// Inputs/outputs for the particular values of this instance.
        /// </summary>
        [NotNull]
        public ToolboxBrowseInputsOutputs InputsOutputs
        {
            [Pure]
            get { return this._inputsOutputs; }
        }

        /// <summary>
        /// Retrieves toolbox item from a node path, accounting for toolbox item nodes hidden in categories.
        /// </summary>
        /// <param name="nodePath">Node path.</param>
        /// <param name="toolboxItem">Toolbox item, if found; otherwise, null.</param>
        public void RetrieveToolboxItem([NotNull] IEnumerable<object> nodePath, [CanBeNull] out ToolboxItem toolboxItem)
        {
            // Materialized once, so the stored path is a stable copy and the caller's sequence is
            // enumerated only once.
            var nodePathArray = nodePath.ToArray();
            // Only a path ending in a ToolboxItemNode yields an item. An empty path, or one ending
            // at the root or a category node, gives null.
            var toolboxItemNode = nodePathArray.LastOrDefault() as ToolboxItemNode;
            toolboxItem = toolboxItemNode?.ToolboxItem;

            // Stored even when no item was found; CurrentPath checks the structure before reusing
            // it.
            this._lastCurrentPath = nodePathArray;
        }

        /// <inheritdoc/>
        public IEnumerable<object> CurrentPath
        {
            get
            {
                // If null is expected, just return the root node
                if (this.InputsOutputs.CurrentToolboxItem == null)
                    return new object[] {new RootBrowseNode()};

                // Otherwise, we are supposed to return a path with root and just a single toolbox item node.
                // Hold consistency with reference path: if the path we are wanted to return is exactly the same as the lastly used path, just return the reference path as is.
                // That will keep the node selected after closing and reopening the form, if they have the same toolbox items.

                // Is the reference path a matching structure?
                if (this._lastCurrentPath?.Count() > 1 && this._lastCurrentPath.ElementAt(0) is RootBrowseNode)
                {
                    // Last node is a toolbox item, and it must be a toolbox item node to match our presentation
                    var lastNodeToolboxItem = (this._lastCurrentPath.LastOrDefault() as ToolboxItemNode)?.ToolboxItem;
                    // Compared with Equals, so an equal item from a rebuilt list still reuses the
                    // old path and keeps its node selected.
                    if (Equals(lastNodeToolboxItem, this.InputsOutputs.CurrentToolboxItem))
                        return this._lastCurrentPath;
                }

                // Make the path based on the current toolbox item
                var toolboxItemNode = ToolboxBrowseable.MakeToolboxItemNode(this.InputsOutputs.CurrentToolboxItem);
                // The rebuilt path always has three levels (root, category, item), with the
                // category node taken from the item node's Category.
                return new object[]
                {
                    new RootBrowseNode(),
                    ToolboxBrowseable.MakeToolboxCategoryNode(toolboxItemNode.Category),
                    toolboxItemNode,
                };
            }
        }

        /// <inheritdoc/>
        public int MinimumLevel => 1; // Must be greater than 0

        /// <inheritdoc/>
        public bool MultiSelect => false;

        /// <inheritdoc/>
        public IEnumerable<IEnumerable<object>> SelectedNodePaths => Enumerable.Empty<IEnumerable<object>>();

        /// <inheritdoc/>
        public BrowseTerminalNodePlace TerminalNodePlace => BrowseTerminalNodePlace.BranchInformation;

        /// <inheritdoc/>
        public IBrowseable CreateBrowseable()
        {
            ToolboxBrowseable browseable = null;
            // This is a reference check. Assigning a new ToolboxItems sequence builds a new
            // browseable even when it holds the same items; changing the contents of the same
            // instance does not.
            if (ReferenceEquals(this._lastToolboxItems, this.Inputs.ToolboxItems))
                browseable = this._lastToolboxBrowseable;
            if (browseable != null)
                return browseable;

            browseable = new ToolboxBrowseable(this.Inputs.ToolboxItems);

            // The cache is updated only after construction succeeds, so a throwing constructor
            // leaves the previous pair intact.
            this._lastToolboxItems = this.Inputs.ToolboxItems;
            this._lastToolboxBrowseable = browseable;
            return browseable;
        }

        /// <inheritdoc/>
        public IBrowsePresentation CreateBrowsePresentation()
        {
            // No dependency in this instance, a new one may be created
            return new ToolboxBrowsePresentation();
        }

        /// <inheritdoc/>
        public BrowseNodesControlOptions CreateControlOptions()
        {
            // The dialog only picks an existing item: refresh, add, delete and tools are hidden,
            // and OK stays disabled until a node is selected.
            return new BrowseNodesControlOptions
            {
                ShowToolBar = true,
                ToolBarLocation = BrowseNodesToolBarLocation.Right,
                ShowRefreshButton = false,
                ShowBackwardButton = true,
                ShowForwardButton = true,
                ShowUpButton = true,
                ShowAddNewBranches = false,
                ShowDeleteButton = false,
                ShowToolsButton = false,
                ShowFormInformationBox = false,
                TreeBoxWidth = -35,
                ShowTreeWithBranches = true,
                ShowImagesInNodesTree = true,
                ShowNumberOfChildrenInNodesTree = true,
                ShowTreeExpandAndShowThisLevelButtons = false,
                ExpandAllBranchesAfterShowForm = true,
                UpdateNodeInformationFromNodesTree = false,
                ShowListWithLeaves = true,
                ListAllowViewDetails = true,
                ShowImagesInNodesList = true,
                ListAllowViewList = true,
                ListAllowViewSmallIcon = true,
                ListAllowViewLargeIcon = true,
                ShowImagesInSelectedNodesList = false,
                ShowNodeInformationLabel = true,
                ShowNodeInformationBox = true,
                ShowStatusInformation = true,
                EnabledOkButtonWhenNoSelected = false,
                ShowErrorsBox = false,
                ToolBarVerticalHeight = 1*33,
                NodeInformationBoxHeight = 122,
            };
        }

        /// <inheritdoc/>
        public INodePresentation CreateNodePresentation()
        {
            // This icon and the resource name are used for the root node.
            var icon = Resource1.categorized.ToTransparentIcon();

            var result = new CompositeNodePresentation();
            result.Add(new RootNodePresentation(icon, Resource1.ToolboxBrowseSupport_RootNodeName));
            result.Add(new ToolboxNodePresentation());
            return result;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        public bool SelectableFilter(object node)
        {
            return true;
        }


        /// <summary>
        /// Only marks the instance as disposed. Repeated calls do nothing, and no resource is
        /// released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                this._disposed = true;
            }
        }

        [UsedImplicitly]
        private void ObjectInvariant()
        {
        }
    }
}
