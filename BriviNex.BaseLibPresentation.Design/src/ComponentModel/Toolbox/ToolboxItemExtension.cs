using System.Drawing.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Strongly-typed access methods for custom properties of toolbox type instance.
    /// </summary>
    internal static class ToolboxItemExtension
    {
        /// <summary>
        /// These are keys into ToolboxItem.Properties. Values are stored and read back as strings.
        /// </summary>
        private const string CategoryPropertyName = "Category";

        private const string ItemTypeNamespacePropertyName = "ItemTypeNamespace";

        /// <summary>
        /// The stored key is "OriginalAssemblyLocation", without the ItemType prefix that the
        /// constant's name carries.
        /// </summary>
        private const string ItemTypeOriginalAssemblyLocationPropertyName = "OriginalAssemblyLocation";

        /// <summary>
        /// Returns the value of the Category property.
        /// </summary>
        [CanBeNull]
        public static string GetCategory([NotNull] this ToolboxItem toolboxItem)
        {
            // A missing key reads as null. A non-string value stored under the same key makes this
            // cast throw.
            return (string) toolboxItem.Properties[CategoryPropertyName];
        }

        /// <summary>
        /// Sets the value of the Category property.
        /// </summary>
        public static void SetCategory([NotNull] this ToolboxItem toolboxItem, [CanBeNull] string category)
        {
            // Passing null stores null, which reads back the same as a value never set. The
            // setters throw once the item has been locked.
            toolboxItem.Properties[CategoryPropertyName] = category;
        }

        /// <summary>
        /// Returns the value of the ItemTypeNamespace property.
        /// </summary>
        [CanBeNull]
        public static string GetItemTypeNamespace([NotNull] this ToolboxItem toolboxItem)
        {
            return (string) toolboxItem.Properties[ItemTypeNamespacePropertyName];
        }

        /// <summary>
        /// Sets the value of the ItemTypeNamespace property.
        /// </summary>
        public static void SetItemTypeNamespace([NotNull] this ToolboxItem toolboxItem, [CanBeNull] string itemTypeNamespace)
        {
            toolboxItem.Properties[ItemTypeNamespacePropertyName] = itemTypeNamespace;
        }

        /// <summary>
        /// Returns the value of the OriginalAssemblyLocation property.
        /// </summary>
        [CanBeNull]
        public static string GetItemTypeOriginalAssemblyLocation([NotNull] this ToolboxItem toolboxItem)
        {
            return (string) toolboxItem.Properties[ItemTypeOriginalAssemblyLocationPropertyName];
        }

        /// <summary>
        /// Sets the value of the OriginalAssemblyLocation property.
        /// </summary>
        public static void SetItemTypeOriginalAssemblyLocation([NotNull] this ToolboxItem toolboxItem, [CanBeNull] string itemTypeOriginalAssemblyLocation)
        {
            toolboxItem.Properties[ItemTypeOriginalAssemblyLocationPropertyName] = itemTypeOriginalAssemblyLocation;
        }
    }
}
