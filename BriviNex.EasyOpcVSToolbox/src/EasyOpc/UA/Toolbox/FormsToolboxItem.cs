/*
 * Defines a serializable toolbox item for UA Forms components. Built from a type, it marks
 * obsolete types in the display name and registers the base library's and the UA side's common and
 * Forms assemblies; deserialized, it restores stored state instead.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using BriviNex.BaseLib.Toolbox;
using BriviNex.BaseLib.Toolbox.Extensions;
using System.Diagnostics;

namespace BriviNex.EasyOpc.UA.Toolbox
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
            if ((toolType != null) && (toolType.GetCustomAttributes(typeof(ObsoleteAttribute), false).Length > 0))
                DisplayName += " (obsolete)";
            this.AddDependentAssemblies(BriviNex.BaseLib.Toolbox.Dependencies.Common);
            this.AddDependentAssemblies(BriviNex.BaseLib.Toolbox.Dependencies.Forms);
            // Both lists come from the UA Dependencies class, so the item depends on the UA
            // assembly rather than the classic one, while its Forms assembly is the same one the
            // classic Forms item uses.
            this.AddDependentAssemblies(Toolbox.Dependencies.Common);
            this.AddDependentAssemblies(Toolbox.Dependencies.Forms);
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

            // Deserialize is virtual and is called from the constructor; the obsolete suffix and
            // dependencies are not recomputed on this path.
            Deserialize(info, context);
        }
    }
}
