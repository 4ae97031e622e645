using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Markup;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel
{
    /// <summary>
    /// The non-visual components of a page (extenders, binders, connectivities) and their extension entries:
    /// the value of the attached <c>Live.ComponentBag</c> property of the root.
    /// </summary>
    [ContentProperty("Components")]
    [PresentationAdjustment("Components", PropertyBehaviors.SaveName | PropertyBehaviors.Tracked)]
    [PresentationAdjustment("Extensions", PropertyBehaviors.Tracked)]
    public class ComponentBag
    {
        /// <summary>
        /// The components.
        /// </summary>
        [NotNull]
        public Collection<IComponent> Components { get; } = new Collection<IComponent>();

        /// <summary>
        /// The extension entries of the components.
        /// </summary>
        [NotNull]
        public ComponentExtensionCollection Extensions { get; } = new ComponentExtensionCollection();
    }
}
