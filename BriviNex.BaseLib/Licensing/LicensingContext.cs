using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Licensing
{
    /// <summary>
    /// Says on whose behalf a licensed component is used: the types (e.g. the design-time editor) that use it.
    /// Immutable: adding a type gives a new context.
    /// </summary>
    public sealed class LicensingContext
    {
        internal LicensingContext([NotNull] IList<Type> contextTypes)
        {
            ContextTypes = new ReadOnlyCollection<Type>(contextTypes);
        }

        /// <summary>
        /// The shared context with no types.
        /// </summary>
        [NotNull]
        public static LicensingContext Empty { get; } = new LicensingContext(new Type[0]);

        /// <summary>
        /// The types on whose behalf the component is used, in the order added.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<Type> ContextTypes { get; }
    }
}
