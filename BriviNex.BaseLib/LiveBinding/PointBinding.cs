using System.ComponentModel;
using BriviNex.BaseLib.Utilities;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// Binds a point of the binder's connectivity to the target component.
    /// </summary>
    public class PointBinding : BindingBase
    {
        /// <summary>
        /// Gets or sets the point (data item) of the connectivity that is bound.
        /// </summary>
        [DefaultValue(null)]
        [Description("The point of the connectivity that is bound.")]
        [CanBeNull]
        public object Point { get; set; }

        /// <summary>
        /// Creates an unsited copy of the binding, with a copy of the point where the point can be cloned.
        /// </summary>
        public override object Clone()
        {
            var clone = (PointBinding) base.Clone();
            clone.Point = ObjectUtilities.WeakClone(Point);
            return clone;
        }
    }
}
