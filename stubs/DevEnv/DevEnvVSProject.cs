// Stand-in for the running Visual Studio (see RunningDevEnv.cs): the C# side of a project (its references).
// Members the product does not call throw NotSupportedException.
using VSLangProj;

namespace DevEnv
{
    /// <summary>The language-specific side of a stand-in project: its references.</summary>
    [System.Serializable]
    public class DevEnvVSProject : StandInObject, VSProject
    {
        /// <summary>Initializes a new instance for the project.</summary>
        public DevEnvVSProject(DevEnvProject project)
        {
            OwnerProject = project;
            ReferenceList = new DevEnvReferences(this);
        }

        /// <summary>Gets the project.</summary>
        public DevEnvProject OwnerProject { get; }

        /// <summary>Gets the references of the project.</summary>
        public DevEnvReferences ReferenceList { get; }

        global::VSLangProj.References global::VSLangProj.VSProject.References => ReferenceList;
        global::VSLangProj.BuildManager global::VSLangProj.VSProject.BuildManager { get => throw Unsupported(); }
        global::EnvDTE.DTE global::VSLangProj.VSProject.DTE { get => throw Unsupported(); }
        /// <summary>
        /// Project throws in this stub, unlike Visual Studio, where VSProject.Project returns the
        /// owning project; that project is held here as OwnerProject.
        /// </summary>
        global::EnvDTE.Project global::VSLangProj.VSProject.Project => throw Unsupported();
        global::EnvDTE.ProjectItem global::VSLangProj.VSProject.WebReferencesFolder { get => throw Unsupported(); }
        global::System.String global::VSLangProj.VSProject.TemplatePath { get => throw Unsupported(); }
        global::System.Boolean global::VSLangProj.VSProject.WorkOffline { get => throw Unsupported(); set => throw Unsupported(); }
        global::VSLangProj.Imports global::VSLangProj.VSProject.Imports { get => throw Unsupported(); }
        global::VSLangProj.VSProjectEvents global::VSLangProj.VSProject.Events { get => throw Unsupported(); }
        global::EnvDTE.ProjectItem global::VSLangProj.VSProject.CreateWebReferencesFolder() => throw Unsupported();
        global::EnvDTE.ProjectItem global::VSLangProj.VSProject.AddWebReference(global::System.String @bstrUrl) => throw Unsupported();
        void global::VSLangProj.VSProject.Refresh() => throw Unsupported();
        void global::VSLangProj.VSProject.CopyProject(global::System.String @bstrDestFolder, global::System.String @bstrDestUNCPath, global::VSLangProj.prjCopyProjectOption @copyProjectOption, global::System.String @bstrUsername, global::System.String @bstrPassword) => throw Unsupported();
        void global::VSLangProj.VSProject.Exec(global::VSLangProj.prjExecCommand @command, global::System.Int32 @bSuppressUI, global::System.Object @varIn, out global::System.Object @pVarOut) => throw Unsupported();
        void global::VSLangProj.VSProject.GenerateKeyPairFiles(global::System.String @strPublicPrivateFile, global::System.String @strPublicOnlyFile) => throw Unsupported();
        global::System.String global::VSLangProj.VSProject.GetUniqueFilename(global::System.Object @pDispatch, global::System.String @bstrRoot, global::System.String @bstrDesiredExt) => throw Unsupported();
    }
}
