using System;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Extensions
{
    /// <summary>
    /// Typed access to <see cref="IServiceProvider"/>.
    /// </summary>
    public static class ServiceProviderExtension
    {
        /// <summary>
        /// Gets the service of type <typeparamref name="T"/>, or null when the provider has none.
        /// </summary>
        [CanBeNull]
        public static T GetService<T>([NotNull] this IServiceProvider serviceProvider) where T : class
        {
            return serviceProvider.GetService(typeof(T)) as T;
        }
    }
}
