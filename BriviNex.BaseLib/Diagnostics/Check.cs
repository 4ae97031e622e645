using System;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Diagnostics
{
    /// <summary>
    /// Argument checks usable inline, e.g. in base constructor calls.
    /// </summary>
    public static class Check
    {
        /// <summary>
        /// Returns the argument, throwing <see cref="ArgumentNullException"/> when it is null.
        /// </summary>
        [NotNull]
        public static T PassThroughNonNull<T>([NoEnumeration] this T value, [InvokerParameterName] string parameterName) where T : class
        {
            return Always.PassThroughNonNull(value, parameterName);
        }
    }
}
