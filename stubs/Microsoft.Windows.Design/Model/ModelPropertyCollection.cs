// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Model): the properties of a
// document node, found by name or by identifier (attached properties included).
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Windows.Design.Metadata;

namespace Microsoft.Windows.Design.Model
{
    /// <summary>The properties of a node; the same property object is returned for the same name.</summary>
    public class ModelPropertyCollection
    {
        private readonly ModelItem _owner;
        private readonly Dictionary<string, ModelProperty> _properties = new Dictionary<string, ModelProperty>();

        internal ModelPropertyCollection(ModelItem owner)
        {
            _owner = owner;
        }

        /// <summary>The object's property of that name, or null.</summary>
        public ModelProperty Find(string name)
        {
            if (name == null)
                return null;
            if (_properties.TryGetValue(name, out var found))
                return found;
            var instance = _owner.GetCurrentValue();
            var descriptor = instance == null ? null : TypeDescriptor.GetProperties(instance)[name];
            return descriptor == null ? null : _properties[name] = new ModelProperty(_owner, descriptor);
        }

        /// <summary>
        /// The identified property: the object's own when the declaring type is the object's, else the
        /// attached property whose static Get{Name}/Set{Name} accessors the declaring type holds; or null.
        /// </summary>
        public ModelProperty Find(PropertyIdentifier identifier)
        {
            var instance = _owner.GetCurrentValue();
            if (identifier.DeclaringType == null || identifier.Name == null || instance == null)
                return null;
            if (identifier.DeclaringType.IsInstanceOfType(instance))
                return Find(identifier.Name);
            string key = identifier.DeclaringType.FullName + "." + identifier.Name;
            if (_properties.TryGetValue(key, out var found))
                return found;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            var getter = identifier.DeclaringType.GetMethod("Get" + identifier.Name, flags);
            var parameters = getter?.GetParameters();
            if (parameters == null || parameters.Length != 1 || !parameters[0].ParameterType.IsInstanceOfType(instance))
                return null;
            var setter = identifier.DeclaringType.GetMethod("Set" + identifier.Name, flags);
            return _properties[key] = new ModelProperty(_owner, identifier.Name, getter, setter);
        }
    }
}
