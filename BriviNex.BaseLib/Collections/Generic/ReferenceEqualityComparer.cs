using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Collections.Generic
{
    /// <summary>
    /// Compares objects by reference, ignoring any <see cref="object.Equals(object)"/> override.
    /// </summary>
    /// <typeparam name="T">Type of the compared objects.</typeparam>
    public sealed class ReferenceEqualityComparer<T> : IEqualityComparer<T> where T : class
    {
        private ReferenceEqualityComparer()
        {
        }

        /// <summary>
        /// Gets the shared instance of the comparer.
        /// </summary>
        [NotNull]
        public static ReferenceEqualityComparer<T> Instance { get; } = new ReferenceEqualityComparer<T>();

        /// <summary>
        /// Determines whether both arguments are the same object.
        /// </summary>
        public bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        /// <summary>
        /// Gets the identity hash code of the object.
        /// </summary>
        public int GetHashCode(T obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
