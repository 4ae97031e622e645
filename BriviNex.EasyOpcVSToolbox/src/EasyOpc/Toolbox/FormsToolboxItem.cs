/*
 * Defines a serializable toolbox item for Forms components that registers four dependency sets
 * (the base library's and this library's common and Forms assemblies) and appends an obsolete
 * marker to the display name of types declaring ObsoleteAttribute.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using BriviNex.BaseLib.Toolbox;
using BriviNex.BaseLib.Toolbox.Extensions;

namespace BriviNex.EasyOpc.Toolbox
{
    /// <summary>
    /// Toolbox Item for EasyOPC Forms classes.
    /// </summary>
    [Serializable]
    public class FormsToolboxItem : ToolboxItem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="toolType">A <see cref="T:System.Type" />.</param>
        public FormsToolboxItem([CanBeNull] Type toolType)
            : base(toolType)
        {
            // Only attributes declared directly on the type are checked; a null type skips the
            // check and the suffix.
            if ((toolType != null) && (toolType.GetCustomAttributes(typeof(ObsoleteAttribute), false).Length > 0))
                DisplayName += " (obsolete)";
            this.AddDependentAssemblies(BriviNex.BaseLib.Toolbox.Dependencies.Common);
            this.AddDependentAssemblies(BriviNex.BaseLib.Toolbox.Dependencies.Forms);
            this.AddDependentAssemblies(Dependencies.Common);
            this.AddDependentAssemblies(Dependencies.Forms);
        }

        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        // ReSharper disable UnusedParameter.Local
        // ReSharper disable once MemberCanBePrivate.Global
#pragma warning disable CA1801
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected FormsToolboxItem([NotNull] SerializationInfo info, StreamingContext context)
#pragma warning restore CA1801
        // ReSharper restore UnusedParameter.Local
        {
            Trace.Assert(info != null);
            // Deserialize is virtual and runs from the constructor; the four dependency sets are
            // not re-added here, so they come back only through the restored state.
            Deserialize(info, context);
        }
    }
}
