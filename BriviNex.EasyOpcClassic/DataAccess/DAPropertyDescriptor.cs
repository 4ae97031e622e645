using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Identifies a property of a data-access item.
    /// </summary>
    public class DAPropertyDescriptor
    {
        /// <summary>
        /// Creates a descriptor of the property with the given id.
        /// </summary>
        public DAPropertyDescriptor([NotNull] DAPropertyId propertyId)
        {
            PropertyId = propertyId;
        }

        /// <summary>
        /// Creates a copy of another descriptor.
        /// </summary>
        public DAPropertyDescriptor([NotNull] DAPropertyDescriptor other) : this(Always.PassThroughNonNull(other, nameof(other)).PropertyId)
        {
        }

        /// <summary>
        /// A new descriptor of no property (its id is <see cref="DAPropertyIds.Null"/>).
        /// </summary>
        [NotNull]
        public static DAPropertyDescriptor Null => new DAPropertyDescriptor(new DAPropertyId(DAPropertyIds.Null));

        [NotNull]
        public DAPropertyId PropertyId { get; set; }

        /// <summary>
        /// Describes the property with the given id.
        /// </summary>
        public static implicit operator DAPropertyDescriptor([NotNull] DAPropertyId propertyId)
        {
            return new DAPropertyDescriptor(propertyId);
        }
    }
}
