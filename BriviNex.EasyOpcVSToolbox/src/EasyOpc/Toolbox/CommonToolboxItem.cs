/*
 * Defines a serializable designer toolbox item that, when built from a type, labels types
 * declaring ObsoleteAttribute and registers the base library's and this library's common
 * assemblies as dependencies. Deserialized, it restores its state from stored data instead.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security;
using JetBrains.Annotations;
using BriviNex.BaseLib.Toolbox;
using BriviNex.BaseLib.Toolbox.Extensions;
using BaseLibDependencies = BriviNex.BaseLib.Toolbox.Dependencies;

namespace BriviNex.EasyOpc.Toolbox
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
            // Only attributes declared on the type itself are checked, and a null type skips the
            // check; a type whose base display name is Foo and that is marked obsolete shows as
            // "Foo (obsolete)".
            if ((toolType != null) && (toolType.GetCustomAttributes(typeof(ObsoleteAttribute), false).Length > 0))
                DisplayName += " (obsolete)";
            this.AddDependentAssemblies(BaseLibDependencies.Common);
            this.AddDependentAssemblies(Dependencies.Common);
        }

        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected CommonToolboxItem([NotNull] SerializationInfo info, StreamingContext context)
        {
            Trace.Assert(info != null);
            // Deserialize is virtual and runs from the constructor; no dependencies are added on
            // this path, so they come only from the stored data.
            Deserialize(info, context);
        }
    }
}
