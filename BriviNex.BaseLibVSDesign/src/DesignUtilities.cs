using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Extensions;

namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Helpers for design-time editors.
    /// </summary>
    public static class DesignUtilities
    {
        /// <summary>
        /// Looks for a property with the given name on the component being edited (the instance of the context
        /// that the provider is or gives), then on its site. When one holds a <typeparamref name="T"/>, stores
        /// it in <paramref name="value"/> and returns true; otherwise leaves <paramref name="value"/> as it is and
        /// returns false.
        /// </summary>
        public static bool FindPropertyValueInContext<T>([CanBeNull] IServiceProvider provider, [NotNull] string propertyName, ref T value)
        {
            // The .NET property grid hands its context as the provider; Mono's hands a service container whose
            // editor service is a control of the grid, whose selected item is the context.
            var context = provider as ITypeDescriptorContext
                ?? provider?.GetService<ITypeDescriptorContext>()
                ?? GridContext(provider?.GetService<IWindowsFormsEditorService>() as Control);
            object instance = context?.Instance;
            return FindPropertyValue(instance, propertyName, ref value)
                || FindPropertyValue((instance as IComponent)?.Site, propertyName, ref value);
        }

        /// <summary>
        /// Like <see cref="FindPropertyValueInContext{T}(IServiceProvider,string,ref T)"/>, trying the names in
        /// order: the first that is found gives the value.
        /// </summary>
        public static bool FindPropertyValueInContext<T>([CanBeNull] IServiceProvider provider, [NotNull] string[] propertyNames, ref T value)
        {
            foreach (string propertyName in propertyNames)
            {
                if (FindPropertyValueInContext(provider, propertyName, ref value))
                    return true;
            }

            return false;
        }

        [CanBeNull]
        private static ITypeDescriptorContext GridContext([CanBeNull] Control control)
        {
            while (control != null && !(control is PropertyGrid))
                control = control.Parent;
            return (control as PropertyGrid)?.SelectedGridItem as ITypeDescriptorContext;
        }

        private static bool FindPropertyValue<T>([CanBeNull] object owner, [NotNull] string propertyName, ref T value)
        {
            if (owner == null || !(TypeDescriptor.GetProperties(owner)[propertyName]?.GetValue(owner) is T found))
                return false;
            value = found;
            return true;
        }
    }
}
