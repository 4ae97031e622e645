// Stand-in for an OPC Classic server. On Windows such a server is a COM server, named by its ProgID (server
// class) or CLSID (object id) and reached on a computer through DCOM; none can be had here. This one is an
// in-process object: its user creates it, fills its address space and registers it in ServerRegistry, and the
// client asks it through its browse calls, which answer from what was filled in.
using JetBrains.Annotations;
using OpcServers.AlarmsAndEvents;

namespace OpcServers
{
    /// <summary>
    /// An OPC Classic server: its identity, and its address spaces (each in a file of its own).
    /// </summary>
    public partial class OpcServer
    {
        /// <summary>
        /// Creates a server with the given server class (ProgID) and a new object id.
        /// </summary>
        public OpcServer([NotNull] string serverClass)
        {
            ServerClass = serverClass;
        }

        /// <summary>
        /// The server class (ProgID), e.g. "Vendor.Server.1".
        /// </summary>
        [NotNull]
        public string ServerClass { get; }

        /// <summary>
        /// The object id (CLSID) in registry format.
        /// </summary>
        [NotNull]
        public string ObjectId { get; } = System.Guid.NewGuid().ToString("B");

        /// <summary>
        /// The computer the server is registered on; null or empty is this computer.
        /// </summary>
        [CanBeNull]
        public string Location { get; set; }

        /// <summary>
        /// The alarms-and-events address space: areas, sources, event categories, attributes and conditions.
        /// </summary>
        [NotNull]
        public AEAddressSpace AE { get; } = new AEAddressSpace();
    }
}
