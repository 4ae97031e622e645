using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel
{
    /// <summary>
    /// The extensions of one element: the value of the attached <c>Live.Extensions</c> property.
    /// </summary>
    [ContentProperty("Extensions")]
    [PresentationAdjustment("Extensions", PropertyBehaviors.Tracked)]
    public class ElementExtensions : IElementExtension
    {
        /// <summary>
        /// The extension entries.
        /// </summary>
        [NotNull]
        public ComponentExtensionCollection Extensions { get; } = new ComponentExtensionCollection();

        /// <summary>
        /// Creates a copy holding copies of the entries.
        /// </summary>
        [NotNull]
        public ElementExtensions TypedClone()
        {
            var clone = new ElementExtensions();
            foreach (var extension in Extensions)
                clone.Extensions.Add((ComponentExtension)extension?.Clone());
            return clone;
        }

        /// <summary>
        /// Attaches (or detaches) every entry that can be attached.
        /// </summary>
        void IElementExtension.SetOwner(IComponent owner, ComponentCollection components)
        {
            foreach (var extension in Extensions.OfType<IElementExtension>())
                extension.SetOwner(owner, components);
        }
    }
}
