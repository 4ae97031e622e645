using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// A <see cref="ToolboxItemAttribute"/> that also names the toolbox item class to use when the component is
    /// dropped in the WPF designer.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class WpfToolboxItemAttribute : ToolboxItemAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WpfToolboxItemAttribute"/> class.
        /// </summary>
        /// <param name="toolboxItemType">The toolbox item class for the WinForms designer.</param>
        /// <param name="toolboxItemTypeForWpf">The toolbox item class for the WPF designer.</param>
        public WpfToolboxItemAttribute([NotNull] Type toolboxItemType, [NotNull] Type toolboxItemTypeForWpf)
            : base(toolboxItemType)
        {
            ToolboxItemTypeForWpf = toolboxItemTypeForWpf;
        }

        /// <summary>Gets the toolbox item class for the WPF designer.</summary>
        [NotNull]
        public Type ToolboxItemTypeForWpf { get; }
    }
}
