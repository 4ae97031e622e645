// Stand-in for the running Visual Studio (see RunningDevEnv.cs): DTE, the automation root object.
// Members the product does not call throw NotSupportedException.
using EnvDTE;

namespace DevEnv
{
    /// <summary>The automation root object of the stand-in environment, holding its open solution.</summary>
    [System.Serializable]
    public class DevEnvDte : StandInObject, DTE
    {
        /// <summary>Initializes a new instance with an open solution.</summary>
        public DevEnvDte(DevEnvSolution solution)
        {
            OpenSolution = solution;
        }

        /// <summary>Gets the open solution.</summary>
        public DevEnvSolution OpenSolution { get; }

        /// <summary>
        /// In this stub, reading the name throws NotSupportedException, unlike Visual Studio, where
        /// DTE.Name gives the name of the running application.
        /// </summary>
        global::System.String global::EnvDTE.DTE.Name { get => throw Unsupported(); }
        global::System.String global::EnvDTE.DTE.FileName { get => throw Unsupported(); }
        global::System.String global::EnvDTE.DTE.Version { get => throw Unsupported(); }
        global::System.Object global::EnvDTE.DTE.CommandBars { get => throw Unsupported(); }
        global::EnvDTE.Windows global::EnvDTE.DTE.Windows { get => throw Unsupported(); }
        global::EnvDTE.Events global::EnvDTE.DTE.Events { get => throw Unsupported(); }
        global::EnvDTE.AddIns global::EnvDTE.DTE.AddIns { get => throw Unsupported(); }
        global::EnvDTE.Window global::EnvDTE.DTE.MainWindow { get => throw Unsupported(); }
        global::EnvDTE.Window global::EnvDTE.DTE.ActiveWindow { get => throw Unsupported(); }
        global::EnvDTE.vsDisplay global::EnvDTE.DTE.DisplayMode { get => throw Unsupported(); set => throw Unsupported(); }
        global::EnvDTE.Solution global::EnvDTE.DTE.Solution => OpenSolution;
        global::EnvDTE.Commands global::EnvDTE.DTE.Commands { get => throw Unsupported(); }
        global::EnvDTE.SelectedItems global::EnvDTE.DTE.SelectedItems { get => throw Unsupported(); }
        global::System.String global::EnvDTE.DTE.CommandLineArguments { get => throw Unsupported(); }
        /// <summary>
        /// This stub throws here, unlike Visual Studio, where DTE.DTE returns the top-level
        /// automation object, which is the DTE itself.
        /// </summary>
        global::EnvDTE.DTE global::EnvDTE.DTE.DTE { get => throw Unsupported(); }
        global::System.Int32 global::EnvDTE.DTE.LocaleID { get => throw Unsupported(); }
        global::EnvDTE.WindowConfigurations global::EnvDTE.DTE.WindowConfigurations { get => throw Unsupported(); }
        global::EnvDTE.Documents global::EnvDTE.DTE.Documents { get => throw Unsupported(); }
        global::EnvDTE.Document global::EnvDTE.DTE.ActiveDocument { get => throw Unsupported(); }
        global::EnvDTE.Globals global::EnvDTE.DTE.Globals { get => throw Unsupported(); }
        global::EnvDTE.StatusBar global::EnvDTE.DTE.StatusBar { get => throw Unsupported(); }
        global::System.String global::EnvDTE.DTE.FullName { get => throw Unsupported(); }
        global::System.Boolean global::EnvDTE.DTE.UserControl { get => throw Unsupported(); set => throw Unsupported(); }
        global::EnvDTE.ObjectExtenders global::EnvDTE.DTE.ObjectExtenders { get => throw Unsupported(); }
        global::EnvDTE.Find global::EnvDTE.DTE.Find { get => throw Unsupported(); }
        global::EnvDTE.vsIDEMode global::EnvDTE.DTE.Mode { get => throw Unsupported(); }
        global::EnvDTE.ItemOperations global::EnvDTE.DTE.ItemOperations { get => throw Unsupported(); }
        global::EnvDTE.UndoContext global::EnvDTE.DTE.UndoContext { get => throw Unsupported(); }
        global::EnvDTE.Macros global::EnvDTE.DTE.Macros { get => throw Unsupported(); }
        global::System.Object global::EnvDTE.DTE.ActiveSolutionProjects { get => throw Unsupported(); }
        global::EnvDTE.DTE global::EnvDTE.DTE.MacrosIDE { get => throw Unsupported(); }
        global::System.String global::EnvDTE.DTE.RegistryRoot { get => throw Unsupported(); }
        /// <summary>
        /// This stub throws here, unlike Visual Studio, where DTE.Application also returns the DTE
        /// object itself.
        /// </summary>
        global::EnvDTE.DTE global::EnvDTE.DTE.Application { get => throw Unsupported(); }
        global::EnvDTE.ContextAttributes global::EnvDTE.DTE.ContextAttributes { get => throw Unsupported(); }
        global::EnvDTE.SourceControl global::EnvDTE.DTE.SourceControl { get => throw Unsupported(); }
        global::System.Boolean global::EnvDTE.DTE.SuppressUI { get => throw Unsupported(); set => throw Unsupported(); }
        global::EnvDTE.Debugger global::EnvDTE.DTE.Debugger { get => throw Unsupported(); }
        global::System.String global::EnvDTE.DTE.Edition { get => throw Unsupported(); }
        /// <summary>
        /// In this stub, Quit throws NotSupportedException, unlike Visual Studio, where it closes
        /// the environment.
        /// </summary>
        void global::EnvDTE.DTE.Quit() => throw Unsupported();
        global::System.Object global::EnvDTE.DTE.GetObject(global::System.String @Name) => throw Unsupported();
        global::EnvDTE.Properties global::EnvDTE.DTE.get_Properties(global::System.String @Category, global::System.String @Page) => throw Unsupported();
        global::EnvDTE.Window global::EnvDTE.DTE.OpenFile(global::System.String @ViewKind, global::System.String @FileName) => throw Unsupported();
        global::System.Boolean global::EnvDTE.DTE.get_IsOpenFile(global::System.String @ViewKind, global::System.String @FileName) => throw Unsupported();
        void global::EnvDTE.DTE.ExecuteCommand(global::System.String @CommandName, global::System.String @CommandArgs) => throw Unsupported();
        global::EnvDTE.wizardResult global::EnvDTE.DTE.LaunchWizard(global::System.String @VSZFile, ref global::System.Object[] @ContextParams) => throw Unsupported();
        global::System.String global::EnvDTE.DTE.SatelliteDllPath(global::System.String @Path, global::System.String @Name) => throw Unsupported();
    }
}
