/*
 * Holds the single toolbox item chosen during browsing, which is null when nothing is chosen.
 * Equality and hashing depend only on that item, and the Reset/ShouldSerialize pair treats null as
 * the default that is not serialized.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Contains inputs/outputs to/from toolbox browsing.
    /// </summary>
    [Serializable]
    [CLSCompliant(true)]
    [Description("Contains inputs/outputs to/from toolbox browsing.")]
    internal class ToolboxBrowseInputsOutputs
    {
        /// <summary>
        /// Gets and sets current toolbox item type.
        /// </summary>
        [CanBeNull]
        [Description("Gets and sets current toolbox item type.")]
        public ToolboxItem CurrentToolboxItem { get; set; }

        /// <summary>
        /// Starting instance of <see cref="ToolboxBrowseInputsOutputs"/> with default properties.
        /// </summary>
        [NotNull]
        public static ToolboxBrowseInputsOutputs Default => new ToolboxBrowseInputsOutputs();

        /// <summary>
        /// Same as object.Equals: two nulls or one reference are equal, one null is not, and any
        /// other pair goes to the virtual Equals.
        /// </summary>
        [SuppressMessage("ReSharper", "JoinNullCheckWithUsage")]
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "InvertIf")]
        public static bool operator ==([CanBeNull] ToolboxBrowseInputsOutputs left, [CanBeNull] ToolboxBrowseInputsOutputs right)
        {
            return Equals(left, right);
        }

        [SuppressMessage("ReSharper", "JoinNullCheckWithUsage")]
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "InvertIf")]
        public static bool operator !=([CanBeNull] ToolboxBrowseInputsOutputs left, [CanBeNull] ToolboxBrowseInputsOutputs right)
        {
            return !Equals(left, right);
        }

        [SuppressMessage("ReSharper", "ArrangeStaticMemberQualifier")]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires identical runtime types, so an instance of a derived class never equals one
            // of this class.
            if (obj.GetType() != this.GetType())
                return false;
            return this.Equals((ToolboxBrowseInputsOutputs) obj);
        }

        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
        public override int GetHashCode()
        {
            // A null item hashes to 0; two instances with null items are equal through Equals, so
            // they share this hash as required.
            return this.CurrentToolboxItem?.GetHashCode() ?? 0;
        }

        [UsedImplicitly]
        private void ResetCurrentToolboxItem()
        {
            this.CurrentToolboxItem = null;
        }

        [UsedImplicitly]
        private bool ShouldSerializeCurrentToolboxItem()
        {
            // Null is the reset value, so only a chosen item is serialized.
            return this.CurrentToolboxItem != null;
        }

        private bool Equals([NotNull] ToolboxBrowseInputsOutputs other)
        {
            // ToolboxItem equality decides the result, and two null items count as equal.
            return Equals(this.CurrentToolboxItem, other.CurrentToolboxItem);
        }
    }
}
