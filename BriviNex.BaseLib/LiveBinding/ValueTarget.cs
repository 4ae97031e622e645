using System.ComponentModel;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// The target side of a binding: the component the binding writes to.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ValueTarget
    {
        /// <summary>
        /// Gets or sets the component the binding writes to.
        /// </summary>
        [DefaultValue(null)]
        [Description("The component that the binding writes to.")]
        [CanBeNull]
        public IComponent TargetComponent { get; set; }

        /// <summary>
        /// The real target: the object that <see cref="TargetComponent"/> stands for, or the component itself.
        /// </summary>
        [Browsable(false)]
        [CanBeNull]
        public object TargetObject => (TargetComponent as IObjectProxy)?.ProxiedObject ?? TargetComponent;
    }
}
