/*
 * Defines a serializable toolbox item for UA classes that follows the classic common item but
 * records the UA assembly, rather than the classic one, alongside the base library's common
 * dependencies.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security;
using JetBrains.Annotations;
using BriviNex.BaseLib.Toolbox;
using BriviNex.BaseLib.Toolbox.Extensions;

namespace BriviNex.EasyOpc.UA.Toolbox
{
    /// <summary>
    /// Toolbox Item for EasyOPC classes.
    /// </summary>
    [Serializable]
    public class CommonToolboxItem : ToolboxItem
    {
        /// <summary>
        /// Constructor with a <see cref="T:System.Type" />.
        /// </summary>
        /// <param name="toolType">A <see cref="T:System.Type" />.</param>
        public CommonToolboxItem([CanBeNull] Type toolType)
            : base(toolType)
        {
            if ((toolType != null) && (toolType.GetCustomAttributes(typeof(ObsoleteAttribute), false).Length > 0))
                DisplayName += " (obsolete)";
            this.AddDependentAssemblies(BriviNex.BaseLib.Toolbox.Dependencies.Common);
            // Toolbox resolves from the enclosing UA namespace, so this takes the UA Dependencies
            // list, whose Common names the UA assembly, not the classic list in the sibling
            // namespace.
            this.AddDependentAssemblies(Toolbox.Dependencies.Common);
        }

        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected CommonToolboxItem([NotNull] SerializationInfo info, StreamingContext context)
        {
            Trace.Assert(info != null);

            // Rebuilds the item from serialized data only; neither the obsolete suffix nor the
            // dependencies are recomputed here.
            Deserialize(info, context);
        }
    }
}
