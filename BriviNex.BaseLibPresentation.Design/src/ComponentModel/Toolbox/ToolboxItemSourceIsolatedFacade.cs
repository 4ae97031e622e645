/*
 * Builds the toolbox item list with a filter chosen by type and returns CrossDomainToolboxItem
 * wrappers in a fully built list.
 */
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    internal class ToolboxItemSourceIsolatedFacade : IsolatedFacadeWithResolver
    {
        [NotNull]
        public IEnumerable<ToolboxItem> GetToolboxItems([CanBeNull] System.Type toolboxItemFilterType)
        {
            // If no custom filter, use one that is pretty standard (matches standalone design console)
            IToolboxItemFilter filter = null;
            // The given type is used only if it implements IToolboxItemFilter and has a public
            // parameterless constructor; otherwise filter stays null and the
            // ComponentToolboxItemFilter default applies.
            if (toolboxItemFilterType != null && typeof(IToolboxItemFilter).IsAssignableFrom(toolboxItemFilterType))
            {
                filter = toolboxItemFilterType.GetConstructor(new System.Type[] { })?.Invoke(new object[] { }) as IToolboxItemFilter;
            }

            if (filter == null)
                filter = new ComponentToolboxItemFilter();

            // ToList runs the directory scan here, not when the caller enumerates.
            return new ToolboxItemSource(filter)
                .Where(toolboxItem => toolboxItem != null)
                .Select(toolboxItem => new CrossDomainToolboxItem(toolboxItem))
                .Cast<ToolboxItem>()
                .ToList();
        }
    }
}
