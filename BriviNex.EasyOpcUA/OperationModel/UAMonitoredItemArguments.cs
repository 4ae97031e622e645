using JetBrains.Annotations;
using BriviNex.EasyOpc.UA.AddressSpace;

namespace BriviNex.EasyOpc.UA.OperationModel
{
    /// <summary>
    /// Describes an OPC UA monitored item: the node whose value is monitored.
    /// </summary>
    public class UAMonitoredItemArguments
    {
        /// <summary>
        /// Gets or sets the id of the monitored node.
        /// </summary>
        [NotNull]
        public UANodeId NodeId { get; set; } = new UANodeId();

        /// <summary>
        /// Returns the text of the monitored node's id.
        /// </summary>
        public override string ToString()
        {
            return NodeId.ToString();
        }
    }
}
