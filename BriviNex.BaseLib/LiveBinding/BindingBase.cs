using System.ComponentModel;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// A binding that may belong to a binding group.
    /// </summary>
    public abstract class BindingBase : AbstractBinding
    {
        /// <summary>
        /// The binding group (a component, or a named reference to it) the binding belongs to.
        /// </summary>
        [DefaultValue(null)]
        [Description("The binding group the binding belongs to.")]
        [CanBeNull]
        public IComponent BindingGroup { get; set; }

        /// <inheritdoc />
        public override object Clone()
        {
            var clone = (BindingBase) base.Clone();
            clone.BindingGroup = BindingGroup;
            return clone;
        }
    }
}
