/*
 * Creates an instance of a custom ToolboxItem subclass for a component type, choosing the
 * WPF-specific item type when the attribute provides one.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    internal static class ToolboxItemUtilities
    {
        /// <summary>
        /// Needs a constructor on toolboxItemType that takes the component Type; a missing
        /// constructor, a type that is not a ToolboxItem, or a throwing constructor all end in
        /// null.
        /// </summary>
        [CanBeNull]
        public static ToolboxItem CreateToolboxItem([NotNull] Type toolboxItemType, [NotNull] Type itemType)
        {
            try
            {
                var result = (ToolboxItem) Activator.CreateInstance(toolboxItemType, itemType);
                if (result == null)
                {
                    var constructor = toolboxItemType.GetConstructor(new[] { typeof(Type) });
                    if (constructor != null)
                    {
                        result = constructor.Invoke(new object[] { itemType }) as ToolboxItem;
                    }
                }
                return result;
            }
            catch { } // intentionally
            return null;
        }

        [CanBeNull]
        public static ToolboxItem CreateToolboxItem([NotNull] ToolboxItemAttribute toolboxItemAttribute, [NotNull] Type itemType)
        {
            var wpfToolboxItemAttribute = toolboxItemAttribute as WpfToolboxItemAttribute;
            // A WpfToolboxItemAttribute supplies ToolboxItemTypeForWpf instead of ToolboxItemType;
            // a null type returns null, and AddToolboxItems then builds a plain item.
            var toolboxItemType = wpfToolboxItemAttribute != null ? wpfToolboxItemAttribute.ToolboxItemTypeForWpf : toolboxItemAttribute.ToolboxItemType;
            if (toolboxItemType != null)
            {
                return CreateToolboxItem(toolboxItemType, itemType);
            }
            return null;
        }
    }
}
