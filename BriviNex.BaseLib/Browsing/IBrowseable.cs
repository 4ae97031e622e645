using System;
using System.Collections.Generic;

namespace BriviNex.BaseLib.Browsing
{
    /// <summary>
    /// A source of browse nodes: a tree of branches and leaves that the browse dialogs show.
    /// </summary>
    /// <remarks>
    /// Nodes are plain objects natural to the implementation; a node the implementation does not
    /// understand gives nothing.
    /// </remarks>
    public interface IBrowseable
    {
        /// <summary>Retrieves the branches of a node.</summary>
        void BrowseBranches(object parentNode, object nodeFilter, out IEnumerable<object> branches,
            out IEnumerable<Exception> exceptions);

        /// <summary>Retrieves the leaves of a node.</summary>
        void BrowseLeaves(object parentNode, object nodeFilter, out IEnumerable<object> leaves,
            out IEnumerable<Exception> exceptions);

        /// <summary>Creates a new node of the given type under a node.</summary>
        void CreateNode(object parentNode, Type type, string name, out object node, out Exception exception);

        /// <summary>Gets the types of branches that can be added under a node.</summary>
        IEnumerable<Type> GetAddableBranchTypes(object parentNode, bool onlyUserAddable);

        /// <summary>Gets the types of leaves that can be added under a node.</summary>
        IEnumerable<Type> GetAddableLeafTypes(object parentNode, bool onlyUserAddable);

        /// <summary>Determines whether a node has branches and leaves.</summary>
        void HasChildren(object parentNode, out bool parentHasBranches, out bool parentHasLeaves,
            out IEnumerable<Exception> exceptions);

        /// <summary>Drops whatever is cached for a node.</summary>
        void InvalidateCache(object parentNode);

        /// <summary>Determines whether a node is a branch.</summary>
        bool IsBranch(object parentNode, object node);

        /// <summary>Determines whether a node is a leaf.</summary>
        bool IsLeaf(object parentNode, object node);

        /// <summary>Determines whether a node belongs to this browseable.</summary>
        bool IsMyNode(object parentNode, object node);

        /// <summary>Determines whether a node can be chosen.</summary>
        bool IsSelectable(object parentNode, object node);

        /// <summary>Determines whether two nodes stand for the same thing.</summary>
        bool MatchNode(object parentNode, object nodeA, object nodeB);

        /// <summary>Tells the browseable that a node has been added under a node.</summary>
        void NodeAdded(object parentNode, object node);
    }
}
