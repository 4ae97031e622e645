using System.Xaml;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Gives the root of the designed document, against which names are resolved.
    /// </summary>
    internal class RootObjectProvider : IRootObjectProvider
    {
        public RootObjectProvider([CanBeNull] object rootObject)
        {
            RootObject = rootObject;
        }

        /// <summary>
        /// The document's root object (the current value of the model root).
        /// </summary>
        [CanBeNull]
        public object RootObject { get; }
    }
}
