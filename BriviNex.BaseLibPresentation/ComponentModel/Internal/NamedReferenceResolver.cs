using System;
using System.ComponentModel;
using JetBrains.Annotations;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// Resolves names against the named references of a provider.
    /// </summary>
    public class NamedReferenceResolver
    {
        /// <summary>
        /// Creates a resolver over the given provider.
        /// </summary>
        public NamedReferenceResolver([NotNull] INamedReferenceProvider provider)
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        /// <summary>
        /// The object named so (a reference is replaced by what it refers to), or null.
        /// </summary>
        [CanBeNull]
        public object Resolve([CanBeNull] string name)
        {
            object found = _provider.NamedReferences.FindByObjectName(name);
            return (found as IObjectProxy)?.ProxiedObject ?? found;
        }

        [NotNull]
        private readonly INamedReferenceProvider _provider;
    }
}
