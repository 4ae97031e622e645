using JetBrains.Annotations;
using BriviNex.BaseLib.ObjectSpace;
using BriviNex.EasyOpc.DataAccess.ObjectSpace;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// A branch or item found by browsing a branch of a data-access server.
    /// </summary>
    public sealed class DANodeElement : IDANode, INode
    {
        internal DANodeElement([NotNull] string name, [NotNull] string itemId, bool isBranch, bool isItem)
        {
            Name = name;
            NodeDescriptor = new DANodeDescriptor(itemId);
            NodeKind = !isBranch ? DANodeKind.Leaf : isItem ? DANodeKind.Multiple : DANodeKind.Branch;
        }

        /// <summary>
        /// The browse name of the node within its branch; may be empty.
        /// </summary>
        [NotNull]
        public string Name { get; }

        [NotNull]
        public DANodeDescriptor NodeDescriptor { get; }

        public DANodeKind NodeKind { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            return Name.Length != 0 ? Name : NodeDescriptor.ItemId;
        }
    }
}
