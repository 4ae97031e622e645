using System;
using System.Diagnostics;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.FxCop
{
    /// <summary>
    /// Reports exceptions that designer code swallows.
    /// </summary>
    internal static class DebugExtension
    {
        /// <summary>
        /// Reports the swallowed exception in debug builds (an assertion naming the reporting type); never throws.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DebugFail([CanBeNull] this object source, [CanBeNull] Exception exception)
        {
            Debug.Fail(source?.GetType().FullName + ": " + exception);
        }
    }
}
