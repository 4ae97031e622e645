using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Toolbox.Utilities
{
    /// <summary>
    /// Helpers with which toolbox items find, create and configure components in a designer container.
    /// </summary>
    public static class ToolboxUtilities
    {
        /// <summary>
        /// Finds the first component of the given type in the container, or null.
        /// </summary>
        [CanBeNull]
        public static IComponent FindComponent([NotNull] IContainer container, [NotNull] Type componentType)
        {
            return container.Components.Cast<IComponent>().FirstOrDefault(componentType.IsInstanceOfType);
        }

        /// <summary>
        /// Creates a component of the given type in the container (through the designer host when the
        /// container is one), or returns null when it cannot be created.
        /// </summary>
        [CanBeNull]
        public static IComponent CreateComponent([NotNull] IContainer container, [NotNull] Type componentType)
        {
            try
            {
                var host = container as IDesignerHost;
                if (host != null)
                    return host.CreateComponent(componentType);
                var component = (IComponent)Activator.CreateInstance(componentType);
                container.Add(component);
                return component;
            }
            catch (Exception exception) when (exception is MissingMethodException || exception is InvalidCastException ||
                                              exception is ArgumentException || exception is InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a new array with the component appended.
        /// </summary>
        [NotNull]
        public static IComponent[] AppendComponent([CanBeNull] IComponent[] components, [NotNull] IComponent component)
        {
            return (components ?? new IComponent[0]).Concat(new[] { component }).ToArray();
        }

        /// <summary>
        /// Gets the value of the named property, or null when the component has no such property.
        /// </summary>
        [CanBeNull]
        public static object ObtainProperty([NotNull] IComponent component, [NotNull] string propertyName)
        {
            var property = TypeDescriptor.GetProperties(component)[propertyName];
            return property?.GetValue(component);
        }

        /// <summary>
        /// Sets the named property through its descriptor, so that the designer records the change.
        /// </summary>
        public static void ConfigureProperty([NotNull] IComponent component, [NotNull] string propertyName, [CanBeNull] object value)
        {
            TypeDescriptor.GetProperties(component)[propertyName]?.SetValue(component, value);
        }

        /// <summary>
        /// Sets the extender property that the given provider contributes to the extendee.
        /// </summary>
        public static void ConfigureExtenderProperty([NotNull] IComponent extendee, [NotNull] IComponent extenderProvider,
            [NotNull] string propertyName, [CanBeNull] object value)
        {
            var property = TypeDescriptor.GetProperties(extendee).Cast<PropertyDescriptor>().FirstOrDefault(descriptor =>
                descriptor.Name == propertyName &&
                descriptor.Attributes[typeof(ExtenderProvidedPropertyAttribute)] is ExtenderProvidedPropertyAttribute attribute &&
                attribute.Provider == extenderProvider);
            property?.SetValue(extendee, value);
        }
    }
}
