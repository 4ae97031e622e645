using System;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Diagnostics
{
    /// <summary>
    /// Guards that hold in every build: each throws when its condition is not met.
    /// </summary>
    public static class Always
    {
        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when the argument is null.
        /// </summary>
        [ContractAnnotation("value:null => halt")]
        public static void RequiresNotNull<T>([NoEnumeration] T value, [InvokerParameterName] string parameterName) where T : class
        {
            if (value == null)
                throw new ArgumentNullException(parameterName);
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> with the given message when the state value is null.
        /// </summary>
        [ContractAnnotation("value:null => halt")]
        public static void RequiresStateNotNull<T>(T value, string message) where T : class
        {
            if (value == null)
                throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Returns the argument, throwing <see cref="ArgumentNullException"/> when it is null.
        /// </summary>
        [NotNull]
        public static T PassThroughNonNull<T>([NoEnumeration] T value, [InvokerParameterName] string parameterName) where T : class
        {
            RequiresNotNull(value, parameterName);
            return value;
        }
    }
}
