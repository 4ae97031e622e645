using System;
using System.Linq;
using System.Reflection;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// The standard filter: public, creatable component classes that are not hidden from the toolbox or the designer.
    /// Types are compared by name and attributes read as data, so reflection-only types work.
    /// </summary>
    internal class ComponentToolboxItemFilter : IToolboxItemFilter
    {
        private const string ComponentInterfaceName = "System.ComponentModel.IComponent";

        /// <summary>
        /// A static assembly that references an assembly defining <see cref="System.ComponentModel.IComponent"/>.
        /// </summary>
        public bool IsSuitable(Assembly assembly)
        {
            return !assembly.IsDynamic && assembly.GetReferencedAssemblies()
                .Any(name => name.Name == "System" || name.Name == "netstandard" || name.Name == "System.ComponentModel.Primitives");
        }

        /// <summary>
        /// A public non-abstract, non-generic class with a public parameterless constructor that implements
        /// IComponent, and is not marked <c>[ToolboxItem(false)]</c> nor <c>[DesignTimeVisible(false)]</c>.
        /// </summary>
        public bool IsSuitable(Type type)
        {
            return type.IsClass && type.IsVisible && !type.IsAbstract && !type.ContainsGenericParameters &&
                   type.GetConstructor(Type.EmptyTypes) != null &&
                   type.GetInterfaces().Any(interfaceType => interfaceType.FullName == ComponentInterfaceName) &&
                   !IsMarkedFalse(type, "System.ComponentModel.ToolboxItemAttribute") &&
                   !IsMarkedFalse(type, "System.ComponentModel.DesignTimeVisibleAttribute");
        }

        /// <summary>
        /// Finds the nearest attribute of the name on the type or its bases, and tells whether it was given false.
        /// </summary>
        private static bool IsMarkedFalse(Type type, string attributeTypeName)
        {
            for (; type != null; type = type.BaseType)
            {
                var data = CustomAttributeData.GetCustomAttributes(type)
                    .FirstOrDefault(attribute => attribute.Constructor.DeclaringType?.FullName == attributeTypeName);
                if (data != null)
                    return data.ConstructorArguments.Count == 1 && Equals(data.ConstructorArguments[0].Value, false);
            }
            return false;
        }
    }
}
