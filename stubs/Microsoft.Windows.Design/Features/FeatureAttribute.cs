// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Features): names a feature provider (such as
// a context menu provider) that the designer creates for the items of the type the attribute is attached to.
using System;

namespace Microsoft.Windows.Design.Features
{
    /// <summary>Names the feature provider type the designer creates for items of the attributed type.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class FeatureAttribute : Attribute
    {
        public FeatureAttribute(Type featureProviderType)
        {
            FeatureProviderType = featureProviderType ?? throw new ArgumentNullException(nameof(featureProviderType));
        }

        /// <summary>The feature provider type.</summary>
        public Type FeatureProviderType { get; }

        /// <summary>Each provider type is a separate attribute.</summary>
        public override object TypeId => FeatureProviderType;
    }
}
