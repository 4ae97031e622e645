using System;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Extensions.Internal
{
    /// <summary>
    /// Extension methods for methods and types, used when matching extender-provider accessors.
    /// </summary>
    public static class MethodInfoExtension
    {
        /// <summary>
        /// Gets the number of parameters of the method.
        /// </summary>
        public static int GetMethodParameterCount([NotNull] this MethodInfo methodInfo)
        {
            return methodInfo.GetParameters().Length;
        }

        /// <summary>
        /// Gets the type of the parameter at <paramref name="index"/>, or null when there is no such parameter.
        /// </summary>
        [CanBeNull]
        public static Type GetParameterType([NotNull] this MethodInfo methodInfo, int index)
        {
            var parameters = methodInfo.GetParameters();
            return index >= 0 && index < parameters.Length ? parameters[index].ParameterType : null;
        }

        /// <summary>
        /// Determines whether the type is <paramref name="baseType"/> or derives from it.
        /// </summary>
        public static bool IsSameOrSubclassOf([NotNull] this Type type, [NotNull] Type baseType)
        {
            return type == baseType || type.IsSubclassOf(baseType);
        }
    }
}
