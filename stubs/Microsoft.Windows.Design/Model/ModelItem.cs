// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Model): a node of the designed
// document. Here it wraps a live object and reads and writes its properties directly (no XAML text).
using System;
using System.Collections;
using System.ComponentModel;

namespace Microsoft.Windows.Design.Model
{
    /// <summary>A node of the designed document: an object, its parent node and its properties.</summary>
    public class ModelItem
    {
        private readonly object _value;
        private string _name;
        private ModelPropertyCollection _properties;

        internal ModelItem(EditingContext context, object value, ModelItem parent)
        {
            Context = context ?? parent?.Context;
            _value = value;
            Parent = parent;
            Tree = parent?.Tree ?? new ModelTree();
        }

        /// <summary>Makes the node for a value: a collection node for a list, else a plain node.</summary>
        internal static ModelItem Create(EditingContext context, object value, ModelItem parent)
        {
            return value is IList list ? new ModelItemCollection(context, list, parent) : new ModelItem(context, value, parent);
        }

        /// <summary>The open editing scopes of the document this node belongs to.</summary>
        internal ModelTree Tree { get; }

        /// <summary>The editing context of the document.</summary>
        public EditingContext Context { get; }

        /// <summary>The node that holds this one, or null for the root.</summary>
        public ModelItem Parent { get; }

        /// <summary>The document's root node.</summary>
        public ModelItem Root => Parent?.Root ?? this;

        /// <summary>The object's name: its string Name property, else its site name, else a name given here.</summary>
        public string Name
        {
            get
            {
                var nameProperty = FindNameProperty();
                if (nameProperty != null)
                    return nameProperty.GetValue(_value) as string;
                return (_value as IComponent)?.Site?.Name ?? _name;
            }
            set
            {
                var oldName = Name;
                var nameProperty = FindNameProperty();
                if (nameProperty != null && !nameProperty.IsReadOnly)
                    nameProperty.SetValue(_value, value);
                else if (_value is IComponent component && component.Site != null)
                    component.Site.Name = value;
                else
                    _name = value;
                Tree.Record(() => Name = oldName);
            }
        }

        /// <summary>The object's properties.</summary>
        public ModelPropertyCollection Properties => _properties ?? (_properties = new ModelPropertyCollection(this));

        /// <summary>The live object.</summary>
        public object GetCurrentValue() => _value;

        /// <summary>Opens an editing scope: disposing it without Complete reverts the changes made within.</summary>
        public ModelEditingScope BeginEdit() => BeginEdit(null);

        /// <inheritdoc cref="BeginEdit()"/>
        public ModelEditingScope BeginEdit(string description) => new ModelEditingScope(Tree, description);

        private PropertyDescriptor FindNameProperty()
        {
            if (_value == null)
                return null;
            var property = TypeDescriptor.GetProperties(_value)["Name"];
            return property?.PropertyType == typeof(string) ? property : null;
        }
    }
}
