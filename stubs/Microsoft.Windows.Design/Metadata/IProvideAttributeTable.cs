// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Metadata): implemented by the
// class a design assembly names in ProvideMetadataAttribute.
namespace Microsoft.Windows.Design.Metadata
{
    /// <summary>Gives the designer the attribute table of a design assembly.</summary>
    public interface IProvideAttributeTable
    {
        AttributeTable AttributeTable { get; }
    }
}
