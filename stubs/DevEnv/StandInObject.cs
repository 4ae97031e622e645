// Stand-in for the running Visual Studio (see RunningDevEnv.cs): the base of its automation objects.
using System;

namespace DevEnv
{
    /// <summary>
    /// The base of the stand-in's automation objects, which are kept by value (see <see cref="RunningDevEnv"/>).
    /// </summary>
    [Serializable]
    public abstract class StandInObject
    {
        /// <summary>The exception for members the stand-in does not provide.</summary>
        protected static Exception Unsupported() => new NotSupportedException("Not part of the development environment stand-in.");
    }
}
