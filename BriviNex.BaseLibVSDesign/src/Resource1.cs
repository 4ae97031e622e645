using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// The strongly typed resources of this assembly (Resource1.resx).
    /// </summary>
    internal static class Resource1
    {
        [CanBeNull]
        private static ResourceManager _resourceManager;

        /// <summary>
        /// Gets the resource manager of Resource1.resx.
        /// </summary>
        [NotNull]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("BriviNex.BaseLib.Design.Resource1", typeof(Resource1).Assembly));

        /// <summary>
        /// Gets or sets the culture the resources are looked up for; null means the current UI culture.
        /// </summary>
        [CanBeNull]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Gets the message telling that no binding can be created without a binding provider.
        /// </summary>
        internal static string BindingBagEditor_CreateItem_NullBindingProvider =>
            ResourceManager.GetString(nameof(BindingBagEditor_CreateItem_NullBindingProvider), Culture);

        /// <summary>
        /// Gets the caption of the verb that shows a designed dialog ("Test Dialog").
        /// </summary>
        internal static string ConcreteCommonDialogDesigner_Verbs_TestDialog =>
            ResourceManager.GetString(nameof(ConcreteCommonDialogDesigner_Verbs_TestDialog), Culture);

        /// <summary>
        /// Gets the caption of the collection dialog's button that adds items from the toolbox ("Toolbox…").
        /// </summary>
        internal static string NewItemTypesCollectionEditor_BrowseButton =>
            ResourceManager.GetString(nameof(NewItemTypesCollectionEditor_BrowseButton), Culture);

        /// <summary>
        /// Gets the image of the close (cancel) buttons.
        /// </summary>
        internal static Bitmap close => (Bitmap) ResourceManager.GetObject(nameof(close), Culture);
    }
}
