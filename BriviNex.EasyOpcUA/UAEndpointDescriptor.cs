using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.EasyOpc.UA
{
    /// <summary>
    /// Identifies the endpoint of an OPC UA server; here by the host it runs on.
    /// </summary>
    public class UAEndpointDescriptor
    {
        /// <summary>
        /// Creates a descriptor of no endpoint yet (an empty host).
        /// </summary>
        public UAEndpointDescriptor()
        {
        }

        /// <summary>
        /// Creates a copy of another descriptor.
        /// </summary>
        public UAEndpointDescriptor([NotNull] UAEndpointDescriptor other)
        {
            Always.RequiresNotNull(other, nameof(other));
            Host = other.Host;
        }

        /// <summary>
        /// The name or address of the computer the server runs on.
        /// </summary>
        [NotNull]
        public string Host { get; set; } = "";

        /// <inheritdoc />
        public override string ToString()
        {
            return Host;
        }
    }
}
