using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Identifies a node in the address space of a data-access server, by its item id.
    /// </summary>
    public class DANodeDescriptor
    {
        /// <summary>
        /// Creates a descriptor of the node with the given item id (empty: the root branch).
        /// </summary>
        public DANodeDescriptor([NotNull] string itemId)
        {
            ItemId = itemId;
        }

        /// <summary>
        /// Creates a copy of another descriptor.
        /// </summary>
        public DANodeDescriptor([NotNull] DANodeDescriptor other) : this(Always.PassThroughNonNull(other, nameof(other)).ItemId)
        {
        }

        [NotNull]
        public string ItemId { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return ItemId;
        }
    }
}
