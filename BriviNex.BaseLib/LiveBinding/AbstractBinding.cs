using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// The common base of the bindings: a component that carries a value to its <see cref="ValueTarget"/>.
    /// </summary>
    public abstract class AbstractBinding : Component, IAbstractBinding, ICloneable
    {
        /// <summary>
        /// Gets the target side of the binding.
        /// </summary>
        [Description("The target of the binding.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotNull]
        public ValueTarget ValueTarget { get; } = new ValueTarget();

        /// <summary>
        /// Creates an unsited binding of the same type with the same target; derived bindings copy their own settings.
        /// </summary>
        [NotNull]
        public virtual object Clone()
        {
            var clone = (AbstractBinding) Activator.CreateInstance(GetType());
            clone.ValueTarget.TargetComponent = ValueTarget.TargetComponent;
            return clone;
        }
    }
}
