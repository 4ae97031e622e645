// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Metadata): the assembly-level
// attribute by which the designer finds a design assembly's IProvideAttributeTable class.
using System;

namespace Microsoft.Windows.Design.Metadata
{
    /// <summary>Names the class (an <see cref="IProvideAttributeTable"/>) that supplies the assembly's design-time metadata.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ProvideMetadataAttribute : Attribute
    {
        public ProvideMetadataAttribute(Type metadataProviderType)
        {
            MetadataProviderType = metadataProviderType ?? throw new ArgumentNullException(nameof(metadataProviderType));
        }

        public Type MetadataProviderType { get; }

        /// <summary>Distinct per instance, since an assembly may carry several.</summary>
        public override object TypeId => this;
    }
}
