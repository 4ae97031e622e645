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
    /// A control for input of <see cref="Int32"/> values representing non-zero milliseconds, or a disabled value.
    /// </summary>
    public class OpcNonZeroMillisecondsInt32Editor : OpcMillisecondsInt32Editor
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

            base.InitializeTimeSpanInput(context, timeSpanInput);

            // The base sets the full range and the disabled value of -1. Only the lower bound is
            // raised afterwards, so this line must follow the base call.
            // Excludes zero. The disabled value -1 remains available.
            timeSpanInput.MinValue = 1;
        }
    }
}
