using JetBrains.Annotations;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// A property of an item, as the server tells of it.
    /// </summary>
    public sealed class DAPropertyElement
    {
        internal DAPropertyElement(int propertyId, [NotNull] string description)
        {
            PropertyId = new DAPropertyId(propertyId);
            Description = description;
        }

        [NotNull]
        public DAPropertyId PropertyId { get; }

        [NotNull]
        public string Description { get; }
    }
}
