// Part of the alarms-and-events stand-in server (see ../OpcServer.cs).
using System.Collections.Generic;
using JetBrains.Annotations;

namespace OpcServers.AlarmsAndEvents
{
    /// <summary>
    /// An event category: the attributes its events carry, and the names of its conditions.
    /// </summary>
    public sealed class AECategory
    {
        internal AECategory(long categoryId, [NotNull] string description)
        {
            CategoryId = categoryId;
            Description = description;
        }

        public long CategoryId { get; }

        [NotNull]
        public string Description { get; }

        [NotNull]
        internal List<AEAttribute> Attributes { get; } = new List<AEAttribute>();

        [NotNull]
        internal List<string> ConditionNames { get; } = new List<string>();

        /// <summary>
        /// Adds an event attribute to this category.
        /// </summary>
        [NotNull]
        public AECategory AddAttribute(long attributeId, [NotNull] string description)
        {
            Attributes.Add(new AEAttribute(attributeId, description));
            return this;
        }

        /// <summary>
        /// Adds a condition name to this category.
        /// </summary>
        [NotNull]
        public AECategory AddCondition([NotNull] string conditionName)
        {
            ConditionNames.Add(conditionName);
            return this;
        }
    }
}
