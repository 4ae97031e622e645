// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Metadata): names a property by
// its declaring type and name (attached properties included).
using System;

namespace Microsoft.Windows.Design.Metadata
{
    /// <summary>A property named by its declaring type and name; equal when both are.</summary>
    public struct PropertyIdentifier : IEquatable<PropertyIdentifier>
    {
        public PropertyIdentifier(Type declaringType, string name)
        {
            DeclaringType = declaringType;
            Name = name;
        }

        public Type DeclaringType { get; }

        public string Name { get; }

        public bool Equals(PropertyIdentifier other) => DeclaringType == other.DeclaringType && Name == other.Name;

        public override bool Equals(object obj) => obj is PropertyIdentifier other && Equals(other);

        public override int GetHashCode() => (DeclaringType?.GetHashCode() ?? 0) ^ (Name?.GetHashCode() ?? 0);

        public static bool operator ==(PropertyIdentifier left, PropertyIdentifier right) => left.Equals(right);

        public static bool operator !=(PropertyIdentifier left, PropertyIdentifier right) => !left.Equals(right);

        public override string ToString() => DeclaringType?.Name + "." + Name;
    }
}
