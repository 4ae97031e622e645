using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.EasyOpc.UA
{
    /// <summary>
    /// Identifies a node in the address space of an OPC UA server, by its node id in text form.
    /// </summary>
    public class UANodeDescriptor
    {
        /// <summary>
        /// Creates the descriptor of no node (an empty node id).
        /// </summary>
        public UANodeDescriptor()
        {
        }

        /// <summary>
        /// Creates a copy of another descriptor.
        /// </summary>
        public UANodeDescriptor([NotNull] UANodeDescriptor other)
        {
            Always.RequiresNotNull(other, nameof(other));
            NodeId = other.NodeId;
        }

        /// <summary>
        /// The node id in text form (e.g. "ns=2;s=Tag1"); empty when no node is described.
        /// </summary>
        [NotNull]
        public string NodeId { get; set; } = "";

        /// <inheritdoc />
        public override string ToString()
        {
            return NodeId;
        }
    }
}
