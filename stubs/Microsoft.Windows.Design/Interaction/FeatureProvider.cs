// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Interaction): the base of the
// designer's extension points (feature providers).
namespace Microsoft.Windows.Design.Interaction
{
    /// <summary>Base of the extensions the designer creates for designed elements.</summary>
    public abstract class FeatureProvider
    {
    }
}
