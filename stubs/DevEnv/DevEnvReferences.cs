// Stand-in for the running Visual Studio (see RunningDevEnv.cs): the references of a project.
// Members the product does not call throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using VSLangProj;

namespace DevEnv
{
    /// <summary>The references of a stand-in project: to files or assembly names, and to other projects.</summary>
    [System.Serializable]
    public class DevEnvReferences : StandInObject, References
    {
        private readonly DevEnvVSProject _owner;

        /// <summary>Initializes a new instance for a project.</summary>
        public DevEnvReferences(DevEnvVSProject owner)
        {
            _owner = owner;
        }

        /// <summary>Gets the references.</summary>
        public List<DevEnvReference> List { get; } = new List<DevEnvReference>();

        private Reference AddReference(DevEnvReference reference)
        {
            List.Add(reference);
            // The environment keeps the change (see RunningDevEnv).
            RunningDevEnv.Register(_owner.OwnerProject.Solution);
            return reference;
        }

        /// <summary>The simple assembly name of a file path or assembly display name.</summary>
        private static string GetIdentity(string path)
        {
            if (File.Exists(path))
                return AssemblyName.GetAssemblyName(path).Name;
            // A file name drops its extension; an assembly name ("System.Xml", or a display name) is kept whole.
            var extension = Path.GetExtension(path);
            return string.Equals(extension, ".dll", StringComparison.OrdinalIgnoreCase) || string.Equals(extension, ".exe", StringComparison.OrdinalIgnoreCase)
                ? Path.GetFileNameWithoutExtension(path) : new AssemblyName(path).Name;
        }

        global::EnvDTE.DTE global::VSLangProj.References.DTE { get => throw Unsupported(); }
        global::System.Object global::VSLangProj.References.Parent { get => throw Unsupported(); }
        global::EnvDTE.Project global::VSLangProj.References.ContainingProject => throw Unsupported();
        global::System.Int32 global::VSLangProj.References.Count => throw Unsupported();
        global::VSLangProj.Reference global::VSLangProj.References.Item(global::System.Object @index) => throw Unsupported();
        global::System.Collections.IEnumerator global::VSLangProj.References.GetEnumerator() => throw Unsupported();
        global::VSLangProj.Reference global::VSLangProj.References.Find(global::System.String @bstrIdentity) => List.Find(r => string.Equals(r.Name, bstrIdentity, StringComparison.OrdinalIgnoreCase));
        global::VSLangProj.Reference global::VSLangProj.References.Add(global::System.String @bstrPath) => AddReference(new DevEnvReference(GetIdentity(bstrPath), File.Exists(bstrPath) ? Path.GetFullPath(bstrPath) : null, null));
        global::VSLangProj.Reference global::VSLangProj.References.AddActiveX(global::System.String @bstrTypeLibGuid, global::System.Int32 @lMajorVer, global::System.Int32 @lMinorVer, global::System.Int32 @lLocaleId, global::System.String @bstrWrapperTool) => throw Unsupported();
        global::VSLangProj.Reference global::VSLangProj.References.AddProject(global::EnvDTE.Project @pProject) => AddReference(new DevEnvReference((string)pProject.Properties.Item("AssemblyName").Value, null, pProject));
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() => throw Unsupported();
    }
}
