// Part of the data-access stand-in server (see ../OpcServer.cs).
using System.Collections.Generic;
using JetBrains.Annotations;

namespace OpcServers.DataAccess
{
    /// <summary>
    /// A node of the address space: a branch (which holds nodes), an item (which has a value and properties),
    /// or both.
    /// </summary>
    public sealed class DAServerNode
    {
        /// <summary>
        /// Joins the names of a branch path into an item id.
        /// </summary>
        public const char Separator = '.';

        internal DAServerNode([NotNull] string name, [NotNull] string itemId, bool isBranch, bool isItem)
        {
            Name = name;
            ItemId = itemId;
            IsBranch = isBranch;
            IsItem = isItem;
        }

        /// <summary>
        /// The browse name of the node within its branch; servers may leave it empty.
        /// </summary>
        [NotNull]
        public string Name { get; }

        [NotNull]
        public string ItemId { get; }

        public bool IsBranch { get; }

        public bool IsItem { get; }

        [NotNull]
        internal List<DAServerNode> Children { get; } = new List<DAServerNode>();

        [NotNull]
        internal List<DAServerProperty> Properties { get; } = new List<DAServerProperty>();

        /// <summary>
        /// Adds a branch to this branch; with <paramref name="isItem"/> the branch is an item too.
        /// </summary>
        [NotNull]
        public DAServerNode AddBranch([NotNull] string name, bool isItem = false)
        {
            return Add(name, true, isItem);
        }

        /// <summary>
        /// Adds an item (a leaf) to this branch.
        /// </summary>
        [NotNull]
        public DAServerNode AddItem([NotNull] string name)
        {
            return Add(name, false, true);
        }

        /// <summary>
        /// Adds a property to this item.
        /// </summary>
        [NotNull]
        public DAServerNode AddProperty(int propertyId, [NotNull] string description)
        {
            Properties.Add(new DAServerProperty(propertyId, description));
            return this;
        }

        [NotNull]
        private DAServerNode Add([NotNull] string name, bool isBranch, bool isItem)
        {
            var node = new DAServerNode(name, ItemId.Length == 0 ? name : ItemId + Separator + name, isBranch, isItem);
            Children.Add(node);
            return node;
        }
    }
}
