// Stand-in for the data-access part of an OPC Classic server (see ../OpcServer.cs): the address space its user
// fills in, and the browse calls a client makes on it.
using System;
using System.Linq;
using JetBrains.Annotations;

namespace OpcServers.DataAccess
{
    /// <summary>
    /// The tree of branches and items of a server, with the properties of its items.
    /// </summary>
    public sealed class DAAddressSpace
    {
        /// <summary>
        /// The root branch (its item id is empty).
        /// </summary>
        [NotNull]
        public DAServerNode Root { get; } = new DAServerNode("", "", true, false);

        /// <summary>
        /// Browse call: the branches and items in the branch with the given item id (null or empty is the root).
        /// </summary>
        [NotNull]
        public DAServerNode[] Browse([CanBeNull] string branchItemId)
        {
            DAServerNode branch = GetNode(branchItemId);
            if (!branch.IsBranch)
                throw new ArgumentException($"\"{branchItemId}\" is not a branch.", nameof(branchItemId));
            return branch.Children.ToArray();
        }

        /// <summary>
        /// Browse call: the properties of the item with the given item id.
        /// </summary>
        [NotNull]
        public DAServerProperty[] QueryAvailableProperties([NotNull] string itemId)
        {
            DAServerNode item = GetNode(itemId);
            if (!item.IsItem)
                throw new ArgumentException($"\"{itemId}\" is not an item.", nameof(itemId));
            return item.Properties.ToArray();
        }

        [NotNull]
        private DAServerNode GetNode([CanBeNull] string itemId)
        {
            return string.IsNullOrEmpty(itemId)
                ? Root
                : Find(Root, itemId) ?? throw new ArgumentException($"There is no node \"{itemId}\".", nameof(itemId));
        }

        [CanBeNull]
        private static DAServerNode Find([NotNull] DAServerNode branch, [NotNull] string itemId)
        {
            foreach (DAServerNode node in branch.Children)
            {
                DAServerNode found = node.ItemId == itemId ? node : Find(node, itemId);
                if (found != null)
                    return found;
            }

            return null;
        }
    }
}
