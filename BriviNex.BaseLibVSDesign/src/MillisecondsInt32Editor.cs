using System;
using System.ComponentModel;
using System.Security;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// UI type editor for <see cref="Int32"/> values representing milliseconds: the drop-down of
    /// <see cref="MillisecondsDoubleEditor"/>, with the value taken to and from <see cref="Int32"/>.
    /// </summary>
    public abstract class MillisecondsInt32Editor : MillisecondsDoubleEditor
    {
        /// <summary>
        /// Edits the specified value with the specified context and provider.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="provider">Service provider.</param>
        /// <param name="value">Edited value.</param>
        /// <returns>New value.</returns>
        [SecuritySafeCritical]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (!(value is int))
                return base.EditValue(context, provider, value);
            // The derived class sets whole units, so the value comes back whole and within Int32.
            return Convert.ToInt32((double) base.EditValue(context, provider, (double) (int) value));
        }
    }
}
