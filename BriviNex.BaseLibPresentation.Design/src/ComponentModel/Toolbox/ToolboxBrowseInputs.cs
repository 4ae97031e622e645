/*
 * Holds the sequence of toolbox items offered for browsing, as a serializable value whose equality
 * depends only on that sequence. Equals, the two operators and the hash code all go through the
 * same ToolboxItems reference. The Reset/ShouldSerialize pair lets component-model serialization
 * restore the empty default and skip writing an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.Testing;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Contains inputs to toolbox browsing.
    /// </summary>
    [Serializable]
    [CLSCompliant(true)]
    [Description("Contains inputs to toolbox browsing.")]
    internal class ToolboxBrowseInputs
    {
        /// <summary>
        /// Specifies toolbox item types.
        /// </summary>
        [NotNull]
        [Description("Specifies toolbox item types.")]
        [InvalidValue(null, typeof(ArgumentNullException))]
        public IEnumerable<ToolboxItem> ToolboxItems { get; set; } = Enumerable.Empty<ToolboxItem>();

        /// <summary>
        /// Starting instance of <see cref="ToolboxBrowseInputs"/> with default properties.
        /// </summary>
        [NotNull]
        public static ToolboxBrowseInputs Default => new ToolboxBrowseInputs();

        /// <summary>
        /// Delegates to object.Equals, which returns true for one reference or two nulls, false if
        /// only one side is null, and otherwise calls the virtual Equals below.
        /// </summary>
        [SuppressMessage("ReSharper", "JoinNullCheckWithUsage")]
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "InvertIf")]
        public static bool operator ==([CanBeNull] ToolboxBrowseInputs left, [CanBeNull] ToolboxBrowseInputs right)
        {
            return Equals(left, right);
        }

        [SuppressMessage("ReSharper", "JoinNullCheckWithUsage")]
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "InvertIf")]
        public static bool operator !=([CanBeNull] ToolboxBrowseInputs left, [CanBeNull] ToolboxBrowseInputs right)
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
            // The exact runtime type must match, so an instance of a derived class never equals a
            // base instance, which keeps equality symmetric.
            if (obj.GetType() != this.GetType())
                return false;
            return this.Equals((ToolboxBrowseInputs) obj);
        }

        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
        public override int GetHashCode()
        {
            // Hashes the sequence object itself, which matches the reference-level comparison in
            // the private Equals; ToolboxItems must be non-null here.
            return ToolboxItems.GetHashCode();
        }

        [UsedImplicitly]
        private void ResetToolboxItems()
        {
            this.ToolboxItems = Enumerable.Empty<ToolboxItem>();
        }

        [UsedImplicitly]
        private bool ShouldSerializeToolboxItems()
        {
            // Count() enumerates the whole sequence; an empty one returns false, so the default
            // value is not written out.
            return this.ToolboxItems.Count() != 0;
        }

        private bool Equals([NotNull] ToolboxBrowseInputs other)
        {
            // Compares the two sequence objects with object.Equals, not item by item: two separate
            // List<T> instances holding the same items are unequal, since List<T> does not
            // override Equals.
            return Equals(this.ToolboxItems, other.ToolboxItems);
        }

        [UsedImplicitly]
        private void ObjectInvariant()
        {
        }
    }
}
