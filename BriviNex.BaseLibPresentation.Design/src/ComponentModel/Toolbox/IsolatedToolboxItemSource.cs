using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Scans the toolbox directories in a separate application domain through the
    /// <see cref="ToolboxItemSourceIsolatedFacade"/>, so that the scanned assemblies are not loaded here.
    /// </summary>
    internal class IsolatedToolboxItemSource : IsolatedDomain
    {
        /// <summary>
        /// Gets the toolbox items found, as <see cref="CrossDomainToolboxItem"/>s.
        /// </summary>
        /// <param name="toolboxItemFilterType">A type implementing <see cref="IToolboxItemFilter"/>; null for the
        /// standard <see cref="ComponentToolboxItemFilter"/>.</param>
        [NotNull]
        public IEnumerable<ToolboxItem> GetToolboxItems([CanBeNull] Type toolboxItemFilterType)
        {
            // The domain is always unloaded, even when the scan throws.
            try
            {
                return Begin<ToolboxItemSourceIsolatedFacade>(ToolboxItemSource.GetToolboxDirectories().ToList())
                    .GetToolboxItems(toolboxItemFilterType).ToList();
            }
            finally
            {
                End();
            }
        }
    }
}
