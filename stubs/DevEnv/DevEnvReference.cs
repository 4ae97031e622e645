// Stand-in for the running Visual Studio (see RunningDevEnv.cs): a reference of a project.
// Members the product does not call throw NotSupportedException.
using EnvDTE;

namespace DevEnv
{
    /// <summary>A reference of a stand-in project: to an assembly file or name, or to a project.</summary>
    [System.Serializable]
    public class DevEnvReference : StandInObject, VSLangProj.Reference
    {
        /// <summary>Initializes a new instance.</summary>
        public DevEnvReference(string name, string path, Project sourceProject)
        {
            Name = name;
            Path = path;
            SourceProject = sourceProject;
        }

        /// <summary>Gets the simple name of the referenced assembly.</summary>
        public string Name { get; }

        /// <summary>Gets the full path of the referenced file, or null.</summary>
        public string Path { get; }

        /// <summary>Gets the referenced project, or null for a file reference.</summary>
        public Project SourceProject { get; }

        global::EnvDTE.DTE global::VSLangProj.Reference.DTE { get => throw Unsupported(); }
        global::VSLangProj.References global::VSLangProj.Reference.Collection { get => throw Unsupported(); }
        global::EnvDTE.Project global::VSLangProj.Reference.ContainingProject { get => throw Unsupported(); }
        global::System.String global::VSLangProj.Reference.Name => throw Unsupported();
        global::VSLangProj.prjReferenceType global::VSLangProj.Reference.Type { get => throw Unsupported(); }
        global::System.String global::VSLangProj.Reference.Identity => throw Unsupported();
        global::System.String global::VSLangProj.Reference.Path => throw Unsupported();
        global::System.String global::VSLangProj.Reference.Description { get => throw Unsupported(); }
        global::System.String global::VSLangProj.Reference.Culture { get => throw Unsupported(); }
        global::System.Int32 global::VSLangProj.Reference.MajorVersion { get => throw Unsupported(); }
        global::System.Int32 global::VSLangProj.Reference.MinorVersion { get => throw Unsupported(); }
        global::System.Int32 global::VSLangProj.Reference.RevisionNumber { get => throw Unsupported(); }
        global::System.Int32 global::VSLangProj.Reference.BuildNumber { get => throw Unsupported(); }
        global::System.Boolean global::VSLangProj.Reference.StrongName { get => throw Unsupported(); }
        global::EnvDTE.Project global::VSLangProj.Reference.SourceProject => throw Unsupported();
        global::System.Boolean global::VSLangProj.Reference.CopyLocal { get => throw Unsupported(); set => throw Unsupported(); }
        global::System.Object global::VSLangProj.Reference.ExtenderNames { get => throw Unsupported(); }
        global::System.String global::VSLangProj.Reference.ExtenderCATID { get => throw Unsupported(); }
        global::System.String global::VSLangProj.Reference.PublicKeyToken { get => throw Unsupported(); }
        global::System.String global::VSLangProj.Reference.Version { get => throw Unsupported(); }
        void global::VSLangProj.Reference.Remove() => throw Unsupported();
        global::System.Object global::VSLangProj.Reference.get_Extender(global::System.String @ExtenderName) => throw Unsupported();
    }
}
