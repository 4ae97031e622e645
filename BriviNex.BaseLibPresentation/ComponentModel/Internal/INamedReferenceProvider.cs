using System.Collections;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// Provides the named references that names are resolved against.
    /// </summary>
    public interface INamedReferenceProvider
    {
        /// <summary>
        /// The named components (each with a site name) currently known.
        /// </summary>
        [NotNull]
        ICollection NamedReferences { get; }
    }
}
