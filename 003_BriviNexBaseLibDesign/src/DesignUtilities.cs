using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Helpers for design-time editors.
    /// </summary>
    public static class DesignUtilities
    {
        /// <summary>
        /// Looks for a property with the given name on the component being edited (the context's instance, else
        /// the designer's primary selection), then on its site. When one holds a <typeparamref name="T"/>, stores
        /// it in <paramref name="value"/> and returns true; otherwise leaves <paramref name="value"/> as it is and
        /// returns false.
        /// </summary>
        public static bool FindPropertyValueInContext<T>([CanBeNull] IServiceProvider provider, [NotNull] string propertyName, ref T value)
        {
            // The .NET property grid hands its context as the provider; Mono's hands a service container over
            // the component's site, where the designer's selection (what the grid shows) gives the component.
            var context = provider as ITypeDescriptorContext
                ?? provider?.GetService(typeof(ITypeDescriptorContext)) as ITypeDescriptorContext;
            object instance = context?.Instance
                ?? (provider?.GetService(typeof(ISelectionService)) as ISelectionService)?.PrimarySelection;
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

        private static bool FindPropertyValue<T>([CanBeNull] object owner, [NotNull] string propertyName, ref T value)
        {
            if (owner == null || !(TypeDescriptor.GetProperties(owner)[propertyName]?.GetValue(owner) is T found))
                return false;
            value = found;
            return true;
        }
    }
}
