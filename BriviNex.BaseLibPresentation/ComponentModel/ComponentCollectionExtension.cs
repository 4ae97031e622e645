using System;
using System.ComponentModel;
using JetBrains.Annotations;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;

namespace BriviNex.BaseLib.Presentation.ComponentModel
{
    /// <summary>
    /// Lookups in a container's components.
    /// </summary>
    public static class ComponentCollectionExtension
    {
        /// <summary>
        /// The component that is the element, or that stands for it; null if none.
        /// </summary>
        [CanBeNull]
        public static IComponent FindComponentWithElement([NotNull] this ComponentCollection components, [CanBeNull] object element)
        {
            if (element == null)
                return null;
            foreach (IComponent component in components)
            {
                if (ReferenceEquals(component, element) || ReferenceEquals((component as IObjectProxy)?.ProxiedObject, element))
                    return component;
            }
            return null;
        }

        /// <summary>
        /// The component of the given name; null if none.
        /// </summary>
        [CanBeNull]
        public static IComponent FindComponentByName([NotNull] this ComponentCollection components, [CanBeNull] string name)
        {
            return (IComponent)components.FindByObjectName(name);
        }
    }
}
