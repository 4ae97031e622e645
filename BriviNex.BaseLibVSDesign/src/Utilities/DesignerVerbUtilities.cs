using System;
using System.ComponentModel.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Design.Utilities
{
    /// <summary>
    /// Creates designer verbs.
    /// </summary>
    public static class DesignerVerbUtilities
    {
        /// <summary>
        /// Creates a verb whose text stays on one line where the host lists verbs: its spaces become
        /// non-breaking spaces.
        /// </summary>
        [NotNull]
        public static DesignerVerb CreateNonBreakable([NotNull] string text, [NotNull] EventHandler handler)
        {
            return new DesignerVerb(text.Replace(' ', '\u00A0'), handler);
        }
    }
}
