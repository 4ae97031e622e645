using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security;
using System.Windows.Forms.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Drawing.Design;
using BriviNex.BaseLib.Extensions;
using BriviNex.BaseLib.Forms.Common;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// UI type editor for <see cref="Double"/> values representing milliseconds: a drop-down <see cref="TimeSpanInput"/>
    /// that a derived class sets up.
    /// </summary>
    public abstract class MillisecondsDoubleEditor : CommonUITypeEditor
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
            IWindowsFormsEditorService editorService = provider?.GetService<IWindowsFormsEditorService>();
            if (context == null || editorService == null || !(value is double))
                return base.EditValue(context, provider, value);
            using (var timeSpanInput = new TimeSpanInput())
            {
                timeSpanInput.Value = (double) value;
                InitializeTimeSpanInput(context, timeSpanInput);
                editorService.DropDownControl(timeSpanInput);
                return timeSpanInput.Value;
            }
        }


        /// <summary>
        /// Gets the editing style of the <see cref="EditValue"/> method.
        /// </summary>
        /// <param name="context">ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <returns><see cref="UITypeEditorEditStyle.DropDown"/>.</returns>
        [SecuritySafeCritical]
        public override UITypeEditorEditStyle GetEditStyle([CanBeNull] ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }


        /// <summary>
        /// Initializes a new <see cref="TimeSpanInput"/> control: its range, decimals and disabled value.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="timeSpanInput"><see cref="TimeSpanInput"/> to initialize.</param>
        protected abstract void InitializeTimeSpanInput([NotNull] ITypeDescriptorContext context, [NotNull] TimeSpanInput timeSpanInput);
    }
}
