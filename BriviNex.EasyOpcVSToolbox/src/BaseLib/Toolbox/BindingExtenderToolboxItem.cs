using System.ComponentModel;
using System.ComponentModel.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Toolbox
{
    /// <summary>
    /// Sets up the binding extenders that toolbox items create.
    /// </summary>
    public static class BindingExtenderToolboxItem
    {
        /// <summary>
        /// Sets up a freshly created binding extender in the designer: the components already on the
        /// form are refreshed, so that they show the binding property the new extender provides.
        /// </summary>
        /// <param name="bindingExtender">The new extender; nothing is done when it is null.</param>
        /// <param name="host">The designer host.</param>
        public static void SetupBindingExtender([CanBeNull] IComponent bindingExtender, [CanBeNull] IDesignerHost host)
        {
            if ((bindingExtender == null) || (host == null))
                return;
            foreach (IComponent component in host.Container.Components)
                if (component != bindingExtender)
                    TypeDescriptor.Refresh(component);
        }
    }
}
