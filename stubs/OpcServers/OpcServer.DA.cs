// Part of the OPC Classic server stand-in (see OpcServer.cs): its data-access address space.
using JetBrains.Annotations;
using OpcServers.DataAccess;

namespace OpcServers
{
    public partial class OpcServer
    {
        /// <summary>
        /// The data-access address space: branches and items, and the properties of the items.
        /// </summary>
        [NotNull]
        public DAAddressSpace DA { get; } = new DAAddressSpace();
    }
}
