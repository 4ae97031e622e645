// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Metadata): names a property by
// its declaring type and name (attached properties included).
using System;

namespace Microsoft.Windows.Design.Metadata
{
    /// <summary>A property named by its declaring type and name.</summary>
    public struct PropertyIdentifier
    {
        public PropertyIdentifier(Type declaringType, string name)
        {
            DeclaringType = declaringType;
            Name = name;
        }

        public Type DeclaringType { get; }

        public string Name { get; }
    }
}
