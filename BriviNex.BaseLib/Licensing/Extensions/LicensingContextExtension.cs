using System;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.BaseLib.Licensing.Extensions
{
    /// <summary>
    /// Extensions over <see cref="LicensingContext"/>.
    /// </summary>
    public static class LicensingContextExtension
    {
        /// <summary>
        /// Returns a new context that has the given type added; the given context stays as it was.
        /// </summary>
        [NotNull]
        public static LicensingContext AddContextType([NotNull] this LicensingContext context, [NotNull] Type contextType)
        {
            Always.RequiresNotNull(context, nameof(context));
            Always.RequiresNotNull(contextType, nameof(contextType));
            return new LicensingContext(context.ContextTypes.Concat(new[] { contextType }).ToArray());
        }
    }
}
