// Part of the alarms-and-events stand-in server (see ../OpcServer.cs).
using JetBrains.Annotations;

namespace OpcServers.AlarmsAndEvents
{
    /// <summary>
    /// An event attribute of a category.
    /// </summary>
    public sealed class AEAttribute
    {
        internal AEAttribute(long attributeId, [NotNull] string description)
        {
            AttributeId = attributeId;
            Description = description;
        }

        public long AttributeId { get; }

        [NotNull]
        public string Description { get; }
    }
}
