// Part of the data-access stand-in server (see ../OpcServer.cs).
using JetBrains.Annotations;

namespace OpcServers.DataAccess
{
    /// <summary>
    /// A property of an item: its id and description.
    /// </summary>
    public sealed class DAServerProperty
    {
        internal DAServerProperty(int propertyId, [NotNull] string description)
        {
            PropertyId = propertyId;
            Description = description;
        }

        public int PropertyId { get; }

        [NotNull]
        public string Description { get; }
    }
}
