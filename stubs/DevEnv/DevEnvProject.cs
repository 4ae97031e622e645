// Stand-in for the running Visual Studio (see RunningDevEnv.cs): a C# project of the solution.
// Members the product does not call throw NotSupportedException.
using System.Collections.Generic;
using EnvDTE;

namespace DevEnv
{
    /// <summary>A C# project of the stand-in solution, building one assembly and holding references.</summary>
    [System.Serializable]
    public class DevEnvProject : StandInObject, Project
    {
        private const string CSharpProjectKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";

        /// <summary>Initializes a new instance.</summary>
        public DevEnvProject(DevEnvSolution solution, string name, string assemblyName)
        {
            Solution = solution;
            Name = name;
            AssemblyName = assemblyName;
            LanguageProject = new DevEnvVSProject(this);
        }

        /// <summary>Gets the solution of the project.</summary>
        public DevEnvSolution Solution { get; }

        /// <summary>Gets the project name.</summary>
        public string Name { get; }

        /// <summary>Gets the name of the assembly the project builds.</summary>
        public string AssemblyName { get; }

        /// <summary>Gets the language-specific project, holding the references.</summary>
        public DevEnvVSProject LanguageProject { get; }

        global::System.String global::EnvDTE.Project.Name { get => Name; set => throw Unsupported(); }
        global::System.String global::EnvDTE.Project.FileName { get => throw Unsupported(); }
        global::System.Boolean global::EnvDTE.Project.IsDirty { get => throw Unsupported(); set => throw Unsupported(); }
        global::EnvDTE.Projects global::EnvDTE.Project.Collection { get => throw Unsupported(); }
        global::EnvDTE.DTE global::EnvDTE.Project.DTE { get => throw Unsupported(); }
        global::System.String global::EnvDTE.Project.Kind => CSharpProjectKind;
        global::EnvDTE.ProjectItems global::EnvDTE.Project.ProjectItems { get => throw Unsupported(); }
        global::EnvDTE.Properties global::EnvDTE.Project.Properties => new DevEnvProperties(new Dictionary<string, object> { { "AssemblyName", AssemblyName } });
        global::System.String global::EnvDTE.Project.UniqueName => Name + "\\" + Name + ".csproj";
        global::System.Object global::EnvDTE.Project.Object => LanguageProject;
        global::System.Object global::EnvDTE.Project.ExtenderNames { get => throw Unsupported(); }
        global::System.String global::EnvDTE.Project.ExtenderCATID { get => throw Unsupported(); }
        global::System.String global::EnvDTE.Project.FullName { get => throw Unsupported(); }
        global::System.Boolean global::EnvDTE.Project.Saved { get => throw Unsupported(); set => throw Unsupported(); }
        global::EnvDTE.ConfigurationManager global::EnvDTE.Project.ConfigurationManager { get => throw Unsupported(); }
        global::EnvDTE.Globals global::EnvDTE.Project.Globals { get => throw Unsupported(); }
        global::EnvDTE.ProjectItem global::EnvDTE.Project.ParentProjectItem { get => throw Unsupported(); }
        global::EnvDTE.CodeModel global::EnvDTE.Project.CodeModel { get => throw Unsupported(); }
        void global::EnvDTE.Project.SaveAs(global::System.String @NewFileName) => throw Unsupported();
        global::System.Object global::EnvDTE.Project.get_Extender(global::System.String @ExtenderName) => throw Unsupported();
        void global::EnvDTE.Project.Save(global::System.String @FileName) => throw Unsupported();
        void global::EnvDTE.Project.Delete() => throw Unsupported();
    }
}
