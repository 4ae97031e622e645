// Stand-in for the running Visual Studio (see RunningDevEnv.cs): the open solution.
// Members the product does not call throw NotSupportedException.
using System.Collections.Generic;
using System.Linq;
using EnvDTE;

namespace DevEnv
{
    /// <summary>The solution open in the stand-in environment: a list of projects.</summary>
    [System.Serializable]
    public class DevEnvSolution : StandInObject, Solution
    {
        /// <summary>Gets the projects of the solution.</summary>
        public List<DevEnvProject> ProjectList { get; } = new List<DevEnvProject>();

        /// <summary>Adds a project building the named assembly.</summary>
        public DevEnvProject AddProject(string name, string assemblyName)
        {
            var project = new DevEnvProject(this, name, assemblyName);
            ProjectList.Add(project);
            return project;
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() => throw Unsupported();
        global::EnvDTE.DTE global::EnvDTE._Solution.DTE { get => throw Unsupported(); }
        global::EnvDTE.DTE global::EnvDTE._Solution.Parent { get => throw Unsupported(); }
        /// <summary>
        /// Count throws in this stub, unlike Visual Studio, where Solution.Count gives the number
        /// of projects in the solution; use Projects or ProjectList instead.
        /// </summary>
        global::System.Int32 global::EnvDTE._Solution.Count => throw Unsupported();
        global::System.String global::EnvDTE._Solution.FileName { get => throw Unsupported(); }
        global::EnvDTE.Properties global::EnvDTE._Solution.Properties { get => throw Unsupported(); }
        global::System.Boolean global::EnvDTE._Solution.IsDirty { get => throw Unsupported(); set => throw Unsupported(); }
        global::System.String global::EnvDTE._Solution.FullName { get => throw Unsupported(); }
        global::System.Boolean global::EnvDTE._Solution.Saved { get => throw Unsupported(); set => throw Unsupported(); }
        global::EnvDTE.Globals global::EnvDTE._Solution.Globals { get => throw Unsupported(); }
        global::EnvDTE.AddIns global::EnvDTE._Solution.AddIns { get => throw Unsupported(); }
        global::System.Object global::EnvDTE._Solution.ExtenderNames { get => throw Unsupported(); }
        global::System.String global::EnvDTE._Solution.ExtenderCATID { get => throw Unsupported(); }
        global::System.Boolean global::EnvDTE._Solution.IsOpen { get => throw Unsupported(); }
        global::EnvDTE.SolutionBuild global::EnvDTE._Solution.SolutionBuild { get => throw Unsupported(); }
        global::EnvDTE.Projects global::EnvDTE._Solution.Projects => new DevEnvProjects(ProjectList.Cast<Project>().ToList());
        /// <summary>
        /// Item throws in this stub, unlike Visual Studio, where Solution.Item returns a project
        /// chosen by its index or name.
        /// </summary>
        global::EnvDTE.Project global::EnvDTE._Solution.Item(global::System.Object @index) => throw Unsupported();
        global::System.Collections.IEnumerator global::EnvDTE._Solution.GetEnumerator() => throw Unsupported();
        void global::EnvDTE._Solution.SaveAs(global::System.String @FileName) => throw Unsupported();
        global::EnvDTE.Project global::EnvDTE._Solution.AddFromTemplate(global::System.String @FileName, global::System.String @Destination, global::System.String @ProjectName, global::System.Boolean @Exclusive) => throw Unsupported();
        global::EnvDTE.Project global::EnvDTE._Solution.AddFromFile(global::System.String @FileName, global::System.Boolean @Exclusive) => throw Unsupported();
        void global::EnvDTE._Solution.Open(global::System.String @FileName) => throw Unsupported();
        void global::EnvDTE._Solution.Close(global::System.Boolean @SaveFirst) => throw Unsupported();
        void global::EnvDTE._Solution.Remove(global::EnvDTE.Project @proj) => throw Unsupported();
        global::System.String global::EnvDTE._Solution.get_TemplatePath(global::System.String @ProjectType) => throw Unsupported();
        global::System.Object global::EnvDTE._Solution.get_Extender(global::System.String @ExtenderName) => throw Unsupported();
        void global::EnvDTE._Solution.Create(global::System.String @Destination, global::System.String @Name) => throw Unsupported();
        global::EnvDTE.ProjectItem global::EnvDTE._Solution.FindProjectItem(global::System.String @FileName) => throw Unsupported();
        global::System.String global::EnvDTE._Solution.ProjectItemsTemplatePath(global::System.String @ProjectKind) => throw Unsupported();
    }
}
