using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.Browsing;
using BriviNex.BaseLib.Testing;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Implements the <see cref="IBrowseable"/> interface for <see cref="ToolboxItem"/>.
    /// </summary>
    [Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    internal class ToolboxBrowseable : IBrowseable
    {
        #region Construction

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="toolboxItems">The collection of toolbox items to browse.</param>
        /// <seealso cref="MakeToolboxItemNode"/>
        /// <seealso cref="MakeToolboxCategoryNode"/>
        public ToolboxBrowseable([NotNull] IEnumerable<ToolboxItem> toolboxItems)
        {
            // The sequence is kept as given and is enumerated only once, on the first read of
            // ToolboxItemNodes. Items added to the source after that are never shown.
            _toolboxItems = toolboxItems;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Creates a node for browsing using the provided toolbox item.
        /// </summary>
        /// <param name="toolboxItem">The toolbox item to use for creating the node.</param>
        /// <returns>The node.
        /// <para>To be used as an input to methods of the browsing interface.</para></returns>
        [NotNull]
        public static ToolboxItemNode MakeToolboxItemNode([NotNull] ToolboxItem toolboxItem)
        {
            return new ToolboxItemNode(toolboxItem);
        }

        /// <summary>
        /// Creates a node for browsing using the provided Toolbox category name.
        /// </summary>
        /// <param name="categoryName">Name of the toolbox category.</param>
        /// <returns>The node.
        /// <para>To be used as an input to methods of the browsing interface.</para></returns>
        [NotNull]
        public static ToolboxCategoryNode MakeToolboxCategoryNode([NotNull] string categoryName)
        {
            return new ToolboxCategoryNode(categoryName);
        }

        #endregion

        #region IBrowseable Members

        /// <summary>
        /// Retrieves all branches of a node.
        /// </summary>
        /// <param name="parentNode">The node browsed. Can be specified as <see langword="null"/> to signify the root node of the address space tree.
        /// </param>
        /// <param name="nodeFilter">The filter to use. Setting this to <see langword="null"/> means no filtering should be done.
        /// </param>
        /// <param name="branches">Outputs the enumeration of branch nodes.
        /// </param>
        /// <param name="exceptions">Outputs the exceptions that happened, if any.
        /// </param>
        /// <remarks>
        /// Note that while the in and out parameter types to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public void BrowseBranches(object parentNode, object nodeFilter, out IEnumerable<object> branches,
            out IEnumerable<Exception> exceptions)
        {
            // Both outputs are set before any branching, so every parent except the root yields
            // empty sequences. Category nodes have no sub-categories.
            branches = Enumerable.Empty<object>();
            exceptions = Enumerable.Empty<Exception>();

            // Only a RootBrowseNode has branches. Any other value, including null, leaves the
            // empty result.
            if (parentNode is RootBrowseNode)
            {
                // A list with Contains keeps the categories distinct and in first-seen order. For
                // example, items in categories "A", "B", "A" give the branches A, B.
                var categoryNames = new List<string>();

                foreach (var item in ToolboxItemNodes)
                {
                    if (item != null)
                    {
                        // Category is never null, because ToolboxItemNode stores "" for an item
                        // without a category. All uncategorized items therefore share one branch
                        // with an empty name.
                        if (!categoryNames.Contains(item.Category))
                        {
                            categoryNames.Add(item.Category);
                        }
                    }
                }

                // Fresh category nodes are made on every call. Callers still match them against
                // earlier ones, because ToolboxCategoryNode compares by name.
                var result = new List<ToolboxCategoryNode>();

                foreach (var categoryName in categoryNames)
                {
                    result.Add(new ToolboxCategoryNode(categoryName));
                }

                branches = result;
            }
        }

        /// <remarks>
        /// Note that while the in and out parameter types to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public void BrowseLeaves(object parentNode, object nodeFilter, out IEnumerable<object> leaves,
            out IEnumerable<Exception> exceptions)
        {
            // Any parent other than a category or the root gets no leaves and no exceptions.
            leaves = Enumerable.Empty<object>();
            exceptions = Enumerable.Empty<Exception>();

            switch (parentNode)
            {
                case ToolboxCategoryNode categoryNode:
                    // This query is lazy and runs each time the caller enumerates it. string
                    // equality is ordinal and case-sensitive, so an item with category "" lands
                    // under the empty-named category node.
                    leaves = ToolboxItemNodes.Where(item => Equals(item?.Category, categoryNode.CategoryName));
                    break;

                case RootBrowseNode _:
                    // The root lists every item regardless of category, so each item appears both
                    // here and under its own category.
                    leaves = ToolboxItemNodes.ToList();
                    break;
            }
        }

        /// <remarks>
        /// Note that while the in and out parameter types to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public void CreateNode(object parentNode, Type type, string name, out object node, out Exception exception)
        {
            // Creating nodes is not supported. The failure is reported through the out parameter
            // rather than thrown, and node stays null.
            exception = new NotImplementedException();
            node = null;
        }

        /// <remarks>
        /// Note that while the in and out parameter types to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public IEnumerable<Type> GetAddableBranchTypes(object parentNode, bool onlyUserAddable)
        {
            // Nothing can be added under any node, which matches CreateNode always failing.
            return Enumerable.Empty<Type>();
        }

        /// <remarks>
        /// Note that while the in and out parameter types to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public IEnumerable<Type> GetAddableLeafTypes(object parentNode, bool onlyUserAddable)
        {
            return Enumerable.Empty<Type>();
        }

        /// <remarks>
        /// Note that while the in and out parameter types to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public void HasChildren(object parentNode, out bool parentHasBranches,
            out bool parentHasLeaves, out IEnumerable<Exception> exceptions)
        {
            // The root has both branches (categories) and leaves (all items), and a category node
            // has only leaves. Item nodes and foreign objects have neither.
            var isRoot = parentNode is RootBrowseNode;
            parentHasBranches = isRoot;
            parentHasLeaves = isRoot || parentNode is ToolboxCategoryNode;
            exceptions = Enumerable.Empty<Exception>();
        }

        /// <remarks>
        /// Note that while the in and out parameter types to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public void InvalidateCache(object parentNode)
        {
        }

        /// <remarks>
        /// Note that while the parameter type to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public bool IsBranch(object parentNode, object node)
        {
            // The answer depends only on the node's type; parentNode is ignored, as it is in the
            // other type tests below.
            return node is ToolboxCategoryNode || node is RootBrowseNode;
        }

        /// <remarks>
        /// Note that while the parameter type to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public bool IsLeaf(object parentNode, object node)
        {
            return node is ToolboxItemNode;
        }
        
        /// <remarks>
        /// Note that while the parameter type to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public bool IsMyNode(object parentNode, object node)
        {
            return (node is ToolboxItemNode) || (node is ToolboxCategoryNode) || (node is RootBrowseNode);
        }

        /// <remarks>
        /// Note that while the parameter type to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public bool IsSelectable(object parentNode, object node)
        {
            // Only item nodes can be picked, so the dialog cannot return a category or the root as
            // its result.
            return node is ToolboxItemNode;
        }

        /// <remarks>
        /// Note that while the parameter type to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public bool MatchNode(object parentNode, object nodeA, object nodeB)
        {
            // This is value equality. Item nodes match when their ToolboxItems are equal, and
            // category nodes match when their names are equal.
            return Equals(nodeA, nodeB);
        }

        /// <remarks>
        /// Note that while the parameter type to this method are object, the caller and the method should exchange
        /// nodes that are natural for the implementation of this interface
        /// (not, say, lines in an XML document transformed to a text format by some formatter, etc.)
        /// If the other side does not understand the class of node used here, it should return nothing.
        /// If it does understand it, it can then do whatever conversions it may require.
        /// </remarks>
        public void NodeAdded(object parentNode, object node)
        {
        }

        #endregion

        #region Private data and functions

        /// <summary>
        /// This stays null until the first read of ToolboxItemNodes and is then never replaced.
        /// </summary>
        [CanBeNull] private IEnumerable<ToolboxItemNode> _toolboxItemNodes;

        [NotNull] private readonly IEnumerable<ToolboxItem> _toolboxItems;

        /// <summary>
        /// This object guards only the one-time creation of _toolboxItemNodes.
        /// </summary>
        [NotNull] private readonly object _toolboxItemNodesLock = new object();

        [NotNull]
        private IEnumerable<ToolboxItemNode> ToolboxItemNodes
        {
            get
            {
                // The lock lets concurrent first reads build the list only once. ToList
                // materialises it, so the source is enumerated a single time and every later call
                // returns the same node instances.
                lock (_toolboxItemNodesLock)
                    return _toolboxItemNodes ??
                           (_toolboxItemNodes = _toolboxItems.Select(MakeToolboxItemNode).ToList());
            }
        }

        #endregion

        #region ObjectInvariant

        /// <summary>
        /// Contains declarations of object invariants.
        /// </summary>
        [UsedImplicitly]
        private void ObjectInvariant()
        {
        }

        #endregion
    }
}
