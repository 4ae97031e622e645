using System;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Names the instance an event is about.
    /// </summary>
    public class InstanceEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for the instance.
        /// </summary>
        public InstanceEventArgs([CanBeNull] object instance)
        {
            Instance = instance;
        }

        /// <summary>
        /// The instance.
        /// </summary>
        [CanBeNull]
        public object Instance { get; }
    }
}
