// Stand-in for the running Visual Studio (see RunningDevEnv.cs): the properties of a project.
// Members the product does not call throw NotSupportedException.
using System.Collections.Generic;
using System.Linq;
using EnvDTE;

namespace DevEnv
{
    /// <summary>Named properties of a stand-in project.</summary>
    [System.Serializable]
    public class DevEnvProperties : StandInObject, Properties
    {
        private readonly Dictionary<string, object> _values;

        /// <summary>Initializes a new instance over the values.</summary>
        public DevEnvProperties(Dictionary<string, object> values)
        {
            _values = values;
        }

        global::System.Object global::EnvDTE.Properties.Application { get => throw Unsupported(); }
        global::System.Object global::EnvDTE.Properties.Parent { get => throw Unsupported(); }
        global::System.Int32 global::EnvDTE.Properties.Count => throw Unsupported();
        global::EnvDTE.DTE global::EnvDTE.Properties.DTE { get => throw Unsupported(); }
        global::EnvDTE.Property global::EnvDTE.Properties.Item(global::System.Object @index) => _values.TryGetValue(index as string ?? "", out var value) ? new DevEnvProperty((string)index, value) : throw new System.ArgumentException("No such property.", nameof(index));
        global::System.Collections.IEnumerator global::EnvDTE.Properties.GetEnumerator() => throw Unsupported();
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() => throw Unsupported();
    }
}
