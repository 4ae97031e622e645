using System;
using System.ComponentModel;
using JetBrains.Annotations;
using BriviNex.BaseLib;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Forms.Common;


namespace BriviNex.EasyOpc.Design
{
    /// <summary>
    /// A control for input of <see cref="Int32"/> values representing milliseconds, or a disabled value.
    /// </summary>
    public class OpcMillisecondsInt32Editor : MillisecondsInt32Editor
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

            // Zero is allowed, and disabled is stored as -1, which lies outside the accepted
            // range.
            timeSpanInput.MinValue = 0;
            timeSpanInput.MaxValue = Int32.MaxValue;
            // Whole units only, since the value is an Int32.
            timeSpanInput.LastUnitDecimalPlaces = 0;
            timeSpanInput.AllowDisabling = true;
            timeSpanInput.DisabledValue = -1;
        }
    }
}
