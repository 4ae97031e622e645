using System.ComponentModel;
using System.Drawing.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// The id of a property of a data-access item.
    /// </summary>
    [Editor("BriviNex.EasyOpc.Design.DataAccess.DAPropertyIdEditor, " + AssemblyNames.EasyOpcVSDesign, typeof(UITypeEditor))]
    public class DAPropertyId
    {
        /// <summary>
        /// Creates the id with the given numeric value.
        /// </summary>
        public DAPropertyId(int internalValue)
        {
            InternalValue = internalValue;
        }

        /// <summary>
        /// Creates a copy of another id.
        /// </summary>
        public DAPropertyId([NotNull] DAPropertyId other) : this(Always.PassThroughNonNull(other, nameof(other)).InternalValue)
        {
        }

        /// <summary>
        /// The numeric property id; <see cref="DAPropertyIds.Null"/> for no property.
        /// </summary>
        public int InternalValue { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            return InternalValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
