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

namespace BriviNex.EasyOpc.UA.Toolbox
{
    /// <summary>
    /// UAConnectivity Toolbox Item.
    /// </summary>
    [Serializable]
    public class UAConnectivityToolboxItem : CommonToolboxItem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="toolType">A <see cref="Type"/>.</param>
        public UAConnectivityToolboxItem([CanBeNull] Type toolType)
            : base(toolType)
        { }

        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected UAConnectivityToolboxItem([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has already deserialized by this point, so the assert only
            // repeats the precondition.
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
            // Without a first component there is nothing to include or bind, so the base result is
            // returned unchanged.
            if (newComponent == null)
                return result;

            // Query, whether composite class exists
            var compositeConnectivityType = GetType(host, new AssemblyName("BriviNex.BaseLib"), "BriviNex.BaseLib.Connectivity.CompositeConnectivity", true);
            // The BaseLib types are resolved through the host by name; when one is not available,
            // that step is skipped and nothing breaks.
            if (compositeConnectivityType != null)
            {
                // Try to find an instance of the composite connectivity component
                var compositeConnectivityComponent = ToolboxUtilities.FindComponent(host.Container, compositeConnectivityType);
                // Only an existing composite is used; none is created here.
                if (compositeConnectivityComponent != null)
                {
                    // Configure "IsIncluded" on the new component
                    ToolboxUtilities.ConfigureExtenderProperty(newComponent, compositeConnectivityComponent, "IsIncluded", true);
                }
            }

            // Attempt to obtain (or create) binding extender

            // Obtain the type of the requested component
            var pointBinderType = GetType(host, new AssemblyName("BriviNex.BaseLib"), "BriviNex.BaseLib.LiveBinding.PointBinder", true);
            // With no point binder type there is no binding to wire, so only the composite
            // inclusion is applied.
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
                // An existing binder that is reused is still appended to the returned components,
                // next to any newly created one.
                result = ToolboxUtilities.AppendComponent(result, pointBinderComponent);

                // Configure "Connectivity" on the binding point, if not set explicitly
                if (ToolboxUtilities.ObtainProperty(pointBinderComponent, "Connectivity") == null)
                    ToolboxUtilities.ConfigureProperty(pointBinderComponent, "Connectivity", newComponent);
                else
                    pointBinderComponent = null;
            }

            // It is null either when no binder could be made or when the binder already has a
            // Connectivity; in both cases its extender is left alone.
            if (pointBinderComponent == null)
                return result;

            // Obtain the type of the requested component
            var bindingExtenderType = GetType(host, new AssemblyName("BriviNex.BaseLib"), "BriviNex.BaseLib.LiveBinding.BindingExtender", true);
            // Without the extender type the binder stays connected but has no extender set.
            if (bindingExtenderType == null)
                return result;

            // Locate an existing instance
            var bindingExtenderComponent = ToolboxUtilities.FindComponent(host.Container, bindingExtenderType);

            // Create a new instance
            if (bindingExtenderComponent == null)
            {
                // Setup runs only on a freshly created extender, so an extender already in the
                // container keeps its configuration.
                bindingExtenderComponent = ToolboxUtilities.CreateComponent(host.Container, bindingExtenderType);
                BaseLib.Toolbox.BindingExtenderToolboxItem.SetupBindingExtender(bindingExtenderComponent, host);
            }

            // If the new instance was created, append it
            if (bindingExtenderComponent != null)
            {
                // The extender is linked only if the binder has none yet, so a binding the user
                // already chose is kept.
                result = ToolboxUtilities.AppendComponent(result, bindingExtenderComponent);

                // Configure "BindingExtender" on the binding point, if not set explicitly
                if (ToolboxUtilities.ObtainProperty(pointBinderComponent, "BindingExtender") == null)
                    ToolboxUtilities.ConfigureProperty(pointBinderComponent, "BindingExtender", bindingExtenderComponent);
            }

            // The returned array starts with the new connectivity component, followed by any
            // binder and extender, whether found or created.
            return result;
        }
    }
}
