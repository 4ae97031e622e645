// Stand-in for the running Visual Studio (see RunningDevEnv.cs): the projects of the solution.
// Members the product does not call throw NotSupportedException.
using System.Collections.Generic;
using EnvDTE;

namespace DevEnv
{
    /// <summary>The projects of the stand-in solution.</summary>
    [System.Serializable]
    public class DevEnvProjects : StandInObject, Projects
    {
        private readonly List<Project> _projects;

        /// <summary>Initializes a new instance over a list of projects.</summary>
        public DevEnvProjects(List<Project> projects)
        {
            _projects = projects;
        }

        global::EnvDTE.DTE global::EnvDTE.Projects.Parent { get => throw Unsupported(); }
        global::System.Int32 global::EnvDTE.Projects.Count => throw Unsupported();
        global::EnvDTE.DTE global::EnvDTE.Projects.DTE { get => throw Unsupported(); }
        global::EnvDTE.Properties global::EnvDTE.Projects.Properties { get => throw Unsupported(); }
        global::System.String global::EnvDTE.Projects.Kind { get => throw Unsupported(); }
        global::EnvDTE.Project global::EnvDTE.Projects.Item(global::System.Object @index) => throw Unsupported();
        global::System.Collections.IEnumerator global::EnvDTE.Projects.GetEnumerator() => throw Unsupported();
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() => _projects.GetEnumerator();
    }
}
