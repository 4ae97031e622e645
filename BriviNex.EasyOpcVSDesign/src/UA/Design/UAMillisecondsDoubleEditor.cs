using System;
using System.ComponentModel;
using JetBrains.Annotations;
using BriviNex.BaseLib;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Forms.Common;


namespace BriviNex.EasyOpc.UA.Design
{
    /// <summary>
    /// A control for input of <see cref="Double"/> values representing milliseconds, or a disabled value.
    /// </summary>
    public class UAMillisecondsDoubleEditor : MillisecondsDoubleEditor
    {
        /// <summary>
        /// Initializes a new <see cref="TimeSpanInput"/> control.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="timeSpanInput"><see cref="TimeSpanInput"/> to initialize.</param>
        protected override void InitializeTimeSpanInput([NotNull] ITypeDescriptorContext context, [NotNull] TimeSpanInput timeSpanInput)
        {
            Always.RequiresNotNull(context, nameof(context));
            Always.RequiresNotNull(timeSpanInput, nameof(timeSpanInput));

            // The largest accepted value is one below Int32.MaxValue, because Int32.MaxValue
            // itself is the value that means disabled.
            timeSpanInput.MinValue = 0;
            timeSpanInput.MaxValue = Int32.MaxValue - 1;
            // Allows fractions down to thousandths of the last unit, since the edited value is a
            // double.
            timeSpanInput.LastUnitDecimalPlaces = 3;
            timeSpanInput.AllowDisabling = true;
            // A disabled value is stored as Int32.MaxValue rather than as a negative number.
            timeSpanInput.DisabledValue = Int32.MaxValue;
        }
    }
}
