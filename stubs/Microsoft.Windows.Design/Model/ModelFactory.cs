// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Model): makes document nodes
// over live objects.
namespace Microsoft.Windows.Design.Model
{
    /// <summary>Makes model items over objects.</summary>
    public static class ModelFactory
    {
        /// <summary>A root node over the object, in the given editing context.</summary>
        public static ModelItem CreateItem(EditingContext context, object item) => ModelItem.Create(context, item, null);

        /// <summary>A node over the object, held by <paramref name="parent"/> (same document and context).</summary>
        public static ModelItem CreateItem(ModelItem parent, object item) => ModelItem.Create(parent?.Context, item, parent);
    }
}
