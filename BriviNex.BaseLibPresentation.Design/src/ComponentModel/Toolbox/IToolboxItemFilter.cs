using System;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Decides which assemblies and types a <see cref="ToolboxItemSource"/> offers as toolbox items. Both methods
    /// may receive reflection-only assemblies and types.
    /// </summary>
    internal interface IToolboxItemFilter
    {
        /// <summary>Determines whether the assembly may hold toolbox items.</summary>
        bool IsSuitable([NotNull] Assembly assembly);

        /// <summary>Determines whether the type is a toolbox item.</summary>
        bool IsSuitable([NotNull] Type type);
    }
}
