/*
 * Supplies a toolbox bitmap for a component by building a toolbox item from the
 * ToolboxItemAttribute on the item's runtime type. The result, including null, is cached per type,
 * so the attribute lookup and toolbox item creation run once per type for each instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using JetBrains.Annotations;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox;
using BriviNex.BaseLib.Reflection.Extensions;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Represents a component's presentation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Dynamically instantiated by reflection")]
    internal class ComponentPresentation : IItemPresentation
    {
        #region Private Fields

        /// <summary>
        /// Keyed by runtime type; a null value records that the type had no attribute or produced
        /// no bitmap, so that miss is not recomputed.
        /// </summary>
        [NotNull]
        private readonly Dictionary<Type, Bitmap?> _bitmaps = new Dictionary<Type, Bitmap?>();

        #endregion


        #region Implementation of IItemPresentation

        /// <summary>Returns the image to use for the component.</summary>
        /// <param name="item">Item to get the image for.</param>
        public Bitmap GetImage(object item)
        {
            // A null item has no type and therefore yields a null image.
            Type? type = item?.GetType();
            if (type == null)
                return null;

            // On a cache hit the stored bitmap, possibly null, is returned without touching
            // attributes.
            if (!_bitmaps.TryGetValue(type, out Bitmap? bitmap))
            {
                var toolboxItemAttribute = type.SelectSingleCustomAttribute<ToolboxItemAttribute>(false);
                if (toolboxItemAttribute != null)
                {
                    bitmap = ToolboxItemUtilities.CreateToolboxItem(toolboxItemAttribute, type)?.Bitmap;
                }
                // Added even when bitmap stayed null; the key is new because this follows a failed
                // TryGetValue.
                _bitmaps.Add(type, bitmap);
            }
            return bitmap;
        }

        #endregion


        [UsedImplicitly]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Class Invariants")]
        private void ObjectInvariant()
        {
        }
    }
}
