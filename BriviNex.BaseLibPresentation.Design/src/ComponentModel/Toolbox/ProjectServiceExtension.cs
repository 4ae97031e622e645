using System.Collections.Generic;
using System.Drawing.Design;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
  internal static class ProjectServiceExtension
  {
    public static void AddReferencesFor(
        [NotNull] this ProjectService projectService,
        [NotNull] ToolboxItem toolboxItem,
        bool isolatedDomain)
    {
      // The toolbox item's own assembly goes first and its dependencies follow. The Reverse below
      // then makes it the last reference added.
      var dependencies = new List<AssemblyName>
          {
            toolboxItem.AssemblyName
          };
      var toolboxDependencies = toolboxItem.DependentAssemblies;
      if (toolboxDependencies != null)
        dependencies.AddRange(toolboxDependencies);

      // When a new assembly is referenced, it is used to first look up for types etc.
      // dependencies.Reverse() results in dependencies being added in reversed order - the toolbox assembly brings its own dependencies last.
      // Another thought is the implementation logic in Visual Studio: adding references based on which project shall the information be
      // obtained from, and the project's assembly appears to be processed first.

      if (dependencies.Count > 1)
        dependencies.Reverse();

      projectService.AddReferences(dependencies, 
        // May be null.
        Utilities.FileUrlUtilities.ConvertFileUrlToDirectory(toolboxItem.AssemblyName?.CodeBase), 
        isolatedDomain);
    }
  }
}
