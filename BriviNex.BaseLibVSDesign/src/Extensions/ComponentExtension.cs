using System.ComponentModel;
using System.ComponentModel.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Extensions;

namespace BriviNex.BaseLib.Design.Extensions
{
    /// <summary>
    /// Design-time extensions over components.
    /// </summary>
    public static class ComponentExtension
    {
        /// <summary>
        /// Tells the designer of a sited component that the component has changed, so that it refreshes and
        /// marks the document modified. An unsited component has no designer and nothing happens.
        /// </summary>
        public static void NotifyDesignerOfChange([NotNull] this IComponent component)
        {
            var componentChangeService = component.Site?.GetService<IComponentChangeService>();
            componentChangeService?.OnComponentChanged(component, null, null, null);
        }
    }
}
