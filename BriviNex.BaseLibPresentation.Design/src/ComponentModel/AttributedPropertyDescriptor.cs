/*
 * Wraps an existing PropertyDescriptor so it can be exposed with a different attribute set. Its
 * component type, property type, read-only flag and every value operation are forwarded to the
 * wrapped descriptor. Two wrappers are equal only when they have the same runtime type, pass the
 * base descriptor comparison and wrap equal descriptors.
 */
using System.Linq;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
  internal class AttributedPropertyDescriptor : System.ComponentModel.PropertyDescriptor
  {
    /// <summary>
    /// When attributes is null, the wrapped descriptor's attributes are copied into a new array and
    /// used instead. Arguments are evaluated left to right, so the check on propertyDescriptor runs
    /// before its Attributes are read.
    /// </summary>
    public AttributedPropertyDescriptor(
        [JetBrains.Annotations.NotNull] System.ComponentModel.PropertyDescriptor propertyDescriptor,
        [JetBrains.Annotations.CanBeNull] System.Attribute[] attributes)
      : base(Diagnostics.Check.PassThroughNonNull(propertyDescriptor, nameof(propertyDescriptor)),
          attributes ?? propertyDescriptor.Attributes.Cast<System.Attribute>().ToArray())
    {
      this._originalPropertyDescriptor = propertyDescriptor;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      // Compares exact runtime types, so a subclass instance never equals a base-class instance
      // and Equals stays symmetric.
      if (obj.GetType() != this.GetType())
        return false;
      return this.Equals((AttributedPropertyDescriptor)obj);
    }

    /// <summary>
    /// XORs the base hash with the wrapped descriptor's hash, the same two parts that
    /// Equals(AttributedPropertyDescriptor) compares.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hashCode = base.GetHashCode();
        hashCode = hashCode ^ this._originalPropertyDescriptor.GetHashCode();
        return hashCode;
      }
    }

    /// <summary>
    /// Type information and all value operations below are delegated unchanged, so only the
    /// attributes differ from the wrapped descriptor.
    /// </summary>
    [JetBrains.Annotations.CanBeNull]
    public override System.Type ComponentType
    {
      get { return this._originalPropertyDescriptor.ComponentType; }
    }

    public override bool IsReadOnly
    {
      get { return this._originalPropertyDescriptor.IsReadOnly; }
    }

    [JetBrains.Annotations.CanBeNull]
    public override System.Type PropertyType
    {
      get { return this._originalPropertyDescriptor.PropertyType; }
    }

    public override bool CanResetValue(object component)
    {
      return this._originalPropertyDescriptor.CanResetValue(component);
    }

    public override object GetValue(object component)
    {
      return this._originalPropertyDescriptor.GetValue(component);
    }

    public override void ResetValue(object component)
    {
      this._originalPropertyDescriptor.ResetValue(component);
    }

    public override void SetValue([JetBrains.Annotations.NotNull] object component, [JetBrains.Annotations.CanBeNull] object value)
    {
      this._originalPropertyDescriptor.SetValue(component, value);
    }

    public override bool ShouldSerializeValue(object component)
    {
      return this._originalPropertyDescriptor.ShouldSerializeValue(component);
    }

    protected bool Equals([JetBrains.Annotations.NotNull] AttributedPropertyDescriptor other)
    {
      return
          base.Equals(other) &&
          this._originalPropertyDescriptor.Equals(other._originalPropertyDescriptor);
    }

    [JetBrains.Annotations.UsedImplicitly]
    private void ObjectInvariant()
    {
    }

    #region Private fields

    [JetBrains.Annotations.NotNull]
    private readonly System.ComponentModel.PropertyDescriptor _originalPropertyDescriptor;

    #endregion
  }
}
