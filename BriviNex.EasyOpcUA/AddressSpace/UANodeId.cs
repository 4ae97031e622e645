using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace BriviNex.EasyOpc.UA.AddressSpace
{
    /// <summary>
    /// Identifies a node in an OPC UA address space, by its expanded text (e.g. "nsu=http://test.org/UA/Data/;i=10845").
    /// Two node ids are equal when their texts are equal; a node id held in a hash set must not change its text.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class UANodeId : IEquatable<UANodeId>
    {
        [NotNull]
        private string _expandedText = "";

        /// <summary>
        /// Initializes a node id that identifies no node.
        /// </summary>
        public UANodeId()
        {
        }

        /// <summary>
        /// Initializes a node id from its expanded text.
        /// </summary>
        public UANodeId([CanBeNull] string expandedText)
        {
            ExpandedText = expandedText;
        }

        /// <summary>
        /// Gets or sets the expanded text of the node id; empty when it identifies no node.
        /// </summary>
        [NotNull]
        public string ExpandedText
        {
            get { return _expandedText; }
            set { _expandedText = value ?? ""; }
        }

        /// <summary>
        /// Determines whether the other node id has the same text.
        /// </summary>
        public bool Equals(UANodeId other)
        {
            return other != null && string.Equals(ExpandedText, other.ExpandedText, StringComparison.Ordinal);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as UANodeId);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return StringComparer.Ordinal.GetHashCode(ExpandedText);
        }

        /// <summary>
        /// Returns the expanded text.
        /// </summary>
        public override string ToString()
        {
            return ExpandedText;
        }
    }
}
