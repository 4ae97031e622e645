using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.EasyOpc
{
    /// <summary>
    /// Identifies an OPC Classic server: the computer it runs on, and its server class or object id.
    /// </summary>
    public class ServerDescriptor
    {
        /// <summary>
        /// Creates a descriptor of no server yet (every part empty).
        /// </summary>
        public ServerDescriptor()
        {
        }

        /// <summary>
        /// Creates a copy of another descriptor.
        /// </summary>
        public ServerDescriptor([NotNull] ServerDescriptor other)
        {
            Always.RequiresNotNull(other, nameof(other));
            Location = other.Location;
            ServerClass = other.ServerClass;
            ObjectId = other.ObjectId;
        }

        /// <summary>
        /// The name or address of the computer the server runs on; empty for this computer.
        /// </summary>
        [NotNull]
        public string Location { get; set; } = "";

        /// <summary>
        /// The server class (ProgID) of the server.
        /// </summary>
        [NotNull]
        public string ServerClass { get; set; } = "";

        /// <summary>
        /// The object id (CLSID) of the server; used when the server class is empty.
        /// </summary>
        [NotNull]
        public string ObjectId { get; set; } = "";

        /// <inheritdoc />
        public override string ToString()
        {
            string server = ServerClass.Length != 0 ? ServerClass : ObjectId;
            return Location.Length == 0 ? server : server + " on " + Location;
        }
    }
}
