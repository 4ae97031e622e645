using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Forms.Browsing.Generalized.Internal
{
    /// <summary>
    /// A node presentation that asks its parts in order; the first that presents the node wins.
    /// </summary>
    public class CompositeNodePresentation : INodePresentation
    {
        [NotNull]
        private readonly List<INodePresentation> _parts = new List<INodePresentation>();

        /// <summary>Adds a part.</summary>
        public void Add([NotNull] INodePresentation nodePresentation)
        {
            _parts.Add(nodePresentation);
        }

        /// <inheritdoc />
        public string GetText(object node) => First(part => part.GetText(node));

        /// <inheritdoc />
        public Image GetImage(object node) => First(part => part.GetImage(node));

        /// <inheritdoc />
        public object GetInformation(object node) => First(part => part.GetInformation(node));

        private T First<T>(Func<INodePresentation, T> get) where T : class
        {
            return _parts.Select(get).FirstOrDefault(result => result != null);
        }
    }
}
