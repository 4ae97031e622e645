using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;

namespace BriviNex.BaseLib.Presentation.Design.Extensions
{
    /// <summary>
    /// Helpers on the designer's model properties.
    /// </summary>
    internal static class ModelPropertyExtension
    {
        /// <summary>
        /// The model item of the property's value (the nested object its sub-properties belong to), or null.
        /// </summary>
        [CanBeNull]
        public static ModelItem GetModelItem([CanBeNull] this ModelProperty modelProperty)
        {
            return modelProperty?.Value;
        }
    }
}
