using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using JetBrains.Annotations;
using BriviNex.BaseLib.Toolbox.Utilities;
using BaseLibDependencies = BriviNex.BaseLib.Toolbox.Dependencies;

namespace BriviNex.EasyOpc.Toolbox
{
    /// <summary>
    /// DAConnectivity Toolbox Item.
    /// </summary>
    [Serializable]
    public class DAConnectivityToolboxItem : CommonToolboxItem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="toolType">A <see cref="Type"/>.</param>
        public DAConnectivityToolboxItem([CanBeNull] Type toolType)
            : base(toolType)
        { }

        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected DAConnectivityToolboxItem([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor already deserialized, so this only repeats the precondition for
            // this type.
            Trace.Assert(info != null);
        }

        /// <summary>
        /// Additional operations after the component is created.
        /// </summary>
        /// <param name="host">Designer host.</param>
        /// <param name="defaultValues">Associative array.</param>
        [SecuritySafeCritical]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        protected override IComponent[] CreateComponentsCore([CanBeNull] IDesignerHost host, [CanBeNull] System.Collections.IDictionary defaultValues)
        {
            // Obtain default implementation
            var result = base.CreateComponentsCore(host, defaultValues);

            // Do additional things only if we are invoked under a designer host
            if ((host == null) || (result == null) || (result.Length == 0))
                return result;

            // Obtain the instance of the just-created component
            var newComponent = result[0];
            // With no first component there is no target for the composite or the binder, so the
            // base result is returned as it is.
            if (newComponent == null)
                return result;

            // Query, whether composite class exists
            var compositeConnectivityType = GetType(host, new AssemblyName("BriviNex.BaseLib"), "BriviNex.BaseLib.Connectivity.CompositeConnectivity", true);
            // The BaseLib types are looked up by name through the host, and a missing type just
            // skips that step.
            if (compositeConnectivityType != null)
            {
                // Try to find an instance of the composite connectivity component
                var compositeConnectivityComponent = ToolboxUtilities.FindComponent(host.Container, compositeConnectivityType);
                // Only a composite already in the container is used; none gets created here.
                if (compositeConnectivityComponent != null)
                {
                    // Configure "IsIncluded" on the new component
                    ToolboxUtilities.ConfigureExtenderProperty(newComponent, compositeConnectivityComponent, "IsIncluded", true);
                }
            }

            // Attempt to obtain (or create) binding extender

            // Obtain the type of the requested component
            var pointBinderType = GetType(host, new AssemblyName("BriviNex.BaseLib"), "BriviNex.BaseLib.LiveBinding.PointBinder", true);
            // Without a point binder type there is no further wiring to do.
            if (pointBinderType == null)
                return result;

            // Locate an existing instance
            var pointBinderComponent = ToolboxUtilities.FindComponent(host.Container, pointBinderType);

            // Create a new instance
            if (pointBinderComponent == null)
                pointBinderComponent = ToolboxUtilities.CreateComponent(host.Container, pointBinderType);

            // If the new instance was created, append it
            if (pointBinderComponent != null)
            {
                // The binder is appended whether it was found or created, so the designer gets it
                // back in the results.
                result = ToolboxUtilities.AppendComponent(result, pointBinderComponent);

                // Configure "Connectivity" on the binding point, if not set explicitly
                if (ToolboxUtilities.ObtainProperty(pointBinderComponent, "Connectivity") == null)
                    ToolboxUtilities.ConfigureProperty(pointBinderComponent, "Connectivity", newComponent);
                else
                    pointBinderComponent = null;
            }

            // It is null when no binder exists or when the binder already has a Connectivity; both
            // cases leave the extender untouched.
            if (pointBinderComponent == null)
                return result;

            // Obtain the type of the requested component
            var bindingExtenderType = GetType(host, new AssemblyName("BriviNex.BaseLib"), "BriviNex.BaseLib.LiveBinding.BindingExtender", true);
            // Without the extender type the binder stays connected but has no extender.
            if (bindingExtenderType == null)
                return result;

            // Locate an existing instance
            var bindingExtenderComponent = ToolboxUtilities.FindComponent(host.Container, bindingExtenderType);

            // Create a new instance
            if (bindingExtenderComponent == null)
            {
                // Only a newly created extender is set up; an existing one keeps its settings.
                bindingExtenderComponent = ToolboxUtilities.CreateComponent(host.Container, bindingExtenderType);
                // Runs right after creation so that a new extender is set up before the binder is
                // linked to it.
                BaseLib.Toolbox.BindingExtenderToolboxItem.SetupBindingExtender(bindingExtenderComponent, host);
            }

            // If the new instance was created, append it
            if (bindingExtenderComponent != null)
            {
                // The extender link is set only if the binder has none, keeping any extender the
                // user chose.
                result = ToolboxUtilities.AppendComponent(result, bindingExtenderComponent);

                // Configure "BindingExtender" on the binding point, if not set explicitly
                if (ToolboxUtilities.ObtainProperty(pointBinderComponent, "BindingExtender") == null)
                    ToolboxUtilities.ConfigureProperty(pointBinderComponent, "BindingExtender", bindingExtenderComponent);
            }

            // The first element is the new component, followed by any binder and extender.
            return result;
        }
    }
}
