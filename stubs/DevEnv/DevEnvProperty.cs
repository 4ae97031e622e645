// Stand-in for the running Visual Studio (see RunningDevEnv.cs): a property of a project.
// Members the product does not call throw NotSupportedException.
using EnvDTE;

namespace DevEnv
{
    /// <summary>A named, read-only property value of a stand-in project.</summary>
    [System.Serializable]
    public class DevEnvProperty : StandInObject, Property
    {
        private readonly string _name;
        private readonly object _value;

        /// <summary>Initializes a new instance.</summary>
        public DevEnvProperty(string name, object value)
        {
            _name = name;
            _value = value;
        }

        global::System.Object global::EnvDTE.Property.Value { get => _value; set => throw Unsupported(); }
        global::System.Int16 global::EnvDTE.Property.NumIndices { get => throw Unsupported(); }
        global::System.Object global::EnvDTE.Property.Application { get => throw Unsupported(); }
        global::EnvDTE.Properties global::EnvDTE.Property.Parent { get => throw Unsupported(); }
        /// <summary>
        /// The name given to the constructor is kept but never returned: Name throws in this stub,
        /// unlike Visual Studio, where Property.Name gives the property's name.
        /// </summary>
        global::System.String global::EnvDTE.Property.Name => throw Unsupported();
        global::EnvDTE.Properties global::EnvDTE.Property.Collection { get => throw Unsupported(); }
        global::System.Object global::EnvDTE.Property.Object { get => throw Unsupported(); set => throw Unsupported(); }
        global::EnvDTE.DTE global::EnvDTE.Property.DTE { get => throw Unsupported(); }
        void global::EnvDTE.Property.let_Value(global::System.Object @lppvReturn) => throw Unsupported();
        global::System.Object global::EnvDTE.Property.get_IndexedValue(global::System.Object @Index1, global::System.Object @Index2, global::System.Object @Index3, global::System.Object @Index4) => throw Unsupported();
        void global::EnvDTE.Property.set_IndexedValue(global::System.Object @Index1, global::System.Object @Index2, global::System.Object @Index3, global::System.Object @Index4, global::System.Object @Val) => throw Unsupported();
    }
}
