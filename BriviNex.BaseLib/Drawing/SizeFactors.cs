using System.Collections.Generic;
using System.Drawing;
using JetBrains.Annotations;
using BriviNex.BaseLib.Collections;

namespace BriviNex.BaseLib.Drawing
{
    /// <summary>
    /// Predefined factors by which a window's default size is multiplied.
    /// </summary>
    public static class SizeFactors
    {
        /// <summary>
        /// Gets the factor that keeps the default size.
        /// </summary>
        public static SizeF Normal => new SizeF(1f, 1f);

        /// <summary>
        /// Gets the factor of an enlarged window.
        /// </summary>
        public static SizeF Large => new SizeF(1.5f, 1.5f);

        /// <summary>
        /// Gets the named factors; each value is a boxed <see cref="SizeF"/>.
        /// </summary>
        [NotNull]
        public static NamedValueTable NamedValues { get; } = new NamedValueTable(new[]
        {
            new KeyValuePair<string, object>(nameof(Normal), Normal),
            new KeyValuePair<string, object>(nameof(Large), Large),
        });
    }
}
