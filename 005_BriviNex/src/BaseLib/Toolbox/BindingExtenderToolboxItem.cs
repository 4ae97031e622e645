using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing.Design;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using BriviNex.BaseLib.Toolbox.Extensions;

namespace BriviNex.BaseLib.Toolbox
{
    /// <summary>
    /// Toolbox item of the binding extender; it sets up every extender it creates.
    /// </summary>
    [Serializable]
    public class BindingExtenderToolboxItem : ToolboxItem
    {
        /// <summary>
        /// Constructor with a <see cref="T:System.Type" />.
        /// </summary>
        public BindingExtenderToolboxItem([CanBeNull] Type toolType)
            : base(toolType)
        {
            this.AddDependentAssemblies(Dependencies.Common);
        }

        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        protected BindingExtenderToolboxItem([NotNull] SerializationInfo info, StreamingContext context)
        {
            Trace.Assert(info != null);
            Deserialize(info, context);
        }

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

        /// <summary>
        /// Creates the extender and sets it up.
        /// </summary>
        protected override IComponent[] CreateComponentsCore([CanBeNull] IDesignerHost host, [CanBeNull] System.Collections.IDictionary defaultValues)
        {
            var result = base.CreateComponentsCore(host, defaultValues);
            if ((result != null) && (result.Length > 0))
                SetupBindingExtender(result[0], host);
            return result;
        }
    }
}
