using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Drawing;
using BriviNex.BaseLib.Drawing.Design;
using BriviNex.BaseLib.Extensions;
using BriviNex.BaseLib.Testing;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// UI type editor for editing <see cref="SizeF">SizeF</see> values as <see cref="SizeFactors">SizeFactors</see>.
    /// </summary>
    [Tester(@"BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    [SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
    [CLSCompliant(false)]
    [ComVisible(false)]
// ReSharper disable RedundantExtendsListEntry
    public class SizeFactorEditor: CommonUITypeEditor
    {
        /// <summary>
        /// Kept in a field so the list box's selection handler can close the drop-down. Each call
        /// to EditValue replaces it.
        /// </summary>
        [CanBeNull]
        private IWindowsFormsEditorService _editorService;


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
            if (provider == null)
                return null;
            _editorService = provider.GetService<IWindowsFormsEditorService>();
            if (_editorService == null)
                return base.EditValue(context, provider, value);
            using (ListBox listbox = new ListBox())
            {
                listbox.BorderStyle = BorderStyle.None;
                // Keeps the list box's default width and fixes its height at 64 pixels.
                listbox.Size = new Size(listbox.Size.Width, 64);
                // Picking an entry closes the drop-down at once, so a single click both selects
                // and commits.
                listbox.SelectedIndexChanged += ListBox_ItemSelected;
                foreach (string name in SizeFactors.NamedValues.Names)
                    listbox.Items.Add(name);
                // Only a SizeF that matches a named entry is preselected. Any other value opens
                // with nothing selected.
                if (value is SizeF)
                {
                    SizeF sizeFactor = (SizeF) value;
                    string name;
                    if (SizeFactors.NamedValues.FindName(sizeFactor, out name))
                        listbox.SelectedIndex = listbox.FindStringExact(name);
                }
                // Blocks until the drop-down closes, whether by a selection or by the user
                // dismissing it.
                _editorService.DropDownControl(listbox);
                object item = listbox.SelectedItem;
                // If nothing is selected when the drop-down closes, the incoming value is returned
                // unchanged.
                if (item != null)
                {
                    string name = (string) item;
                    object realValue;
                    if (SizeFactors.NamedValues.FindValue(name, out realValue))
                        value = (SizeF) realValue;
                    else
                        value = SizeFactors.Normal; // should not be able to happen
                }
            }
            return value;
        }


        /// <summary>
        /// Gets the editing style of the <see cref="EditValue"/> method.
        /// </summary>
        /// <param name="context">ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <returns>A <see cref="UITypeEditorEditStyle" /> value that indicates the style of editor used by <see cref="EditValue"/>.</returns>
        [SecuritySafeCritical]
        public override UITypeEditorEditStyle GetEditStyle([CanBeNull] ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }


        private void ListBox_ItemSelected([NotNull] object sender, [NotNull] EventArgs e)
        {
            _editorService?.CloseDropDown();
        }
    }
// ReSharper restore RedundantExtendsListEntry
}
