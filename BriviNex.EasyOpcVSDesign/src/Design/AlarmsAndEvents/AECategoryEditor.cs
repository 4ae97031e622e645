using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.ComponentModel;
using BriviNex.BaseLib.ComponentModel.Internal;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Drawing.Design;
using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.Licensing;
using BriviNex.BaseLib.Licensing.Extensions;
using BriviNex.BaseLib.Testing;
using BriviNex.BaseLib.Design;
using BriviNex.EasyOpc.AlarmsAndEvents.Forms.Browsing;

namespace BriviNex.EasyOpc.Design.AlarmsAndEvents
{

/// <summary>
/// Type editor for properties of type <see cref="long"/> that are AE category id's.
/// </summary>
[CLSCompliant(false)]
[Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
public class AECategoryEditor : CommonUITypeEditor, IDisposable
{
    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code. Managed and unmanaged resources
    // can be disposed.
    // If disposing equals false, the method has been called by the
    // runtime from inside the finalizer and you should not reference
    // other objects. Only unmanaged resources can be disposed.
    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>True</c> to release both managed and unmanaged resources;
    /// <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
        if (!this._disposed)
        {
            if (disposing)
            {
                // Dispose managed resources here.
                this._aeCategoryDialog?.Dispose();
            }

            this._disposed = true;
        }
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~AECategoryEditor()
    {
        Dispose(false);
    }

    /// <summary>
    /// Releases the unmanaged resources and disposes of the managed resources used by the object.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private bool _disposed;

    [CanBeNull]
    private AECategoryDialog? _aeCategoryDialog;

    /// <summary>
    /// Prepares the dialog window to permit the user to edit the component, and shows it.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
    /// <param name="provider">An <see cref="T:System.IServiceProvider"/> that this editor can use to obtain services.</param>
    /// <param name="value">The object to edit.</param>
    /// <returns>
    /// The value may have been changed by the user and returned by this method if the user interface is displayed by
    /// this method.
    /// </returns>
    [System.Security.SecuritySafeCritical]
    public override object EditValue(ITypeDescriptorContext? context, IServiceProvider? provider, object value)
    {
        if (provider is null)
        {
            return null!;
        }

        // Create the dialog if we have not done so already.
        if (this._aeCategoryDialog is null)
        {
            this._aeCategoryDialog = new AECategoryDialog();
            InitializeDialog(this._aeCategoryDialog);
        }

        // Set the server to those that were set previously while the Designer was open.
        // This is updated with any value available on the Component also (but only up to Visual Studio 2013).
        ServerDescriptor? serverDescriptor = Design.RecentValues.ServerDescriptor;
        DesignUtilities.FindPropertyValueInContext(provider, SitePropertyNames.ServerDescriptor, ref serverDescriptor);
        if (serverDescriptor != null)
        {
            this._aeCategoryDialog.ServerDescriptor = serverDescriptor;
        }

        // Set the category id to the value that was set previously while the Designer was open.
        long categoryId;
        // Only a boxed long is preselected. Null or other types, a boxed int included, skip this
        // step.
        switch (value)
        {
            case long i64:
                categoryId = i64;
                if (categoryId != 0)
                {
                    this._aeCategoryDialog.CategoryId = categoryId;
                }
                break;
        }

        if (this._aeCategoryDialog.ShowDialog() != DialogResult.OK)
        {
            return value;
        }

        // The stored category later becomes the default filter for the attribute and condition
        // editors.
        categoryId = this._aeCategoryDialog.CategoryId;

        // Remember me for next time
        RecentValues.CategoryId = categoryId;

        return categoryId;
    }

    /// <summary>
    /// Indicates whether the UI for value modification should be invoked modally.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public override UITypeEditorEditStyle GetEditStyle([CanBeNull] ITypeDescriptorContext? context)
    {
        return UITypeEditorEditStyle.Modal;
    }

    /// <summary>
    /// Initializes the dialog used by the designer to edit the component.
    /// </summary>
    /// <param name="categoryDialog">The dialog to initialize.</param>
    protected virtual void InitializeDialog([NotNull] AECategoryDialog categoryDialog)
    {
        Always.RequiresNotNull(categoryDialog, nameof(categoryDialog));

        // Make sure that browser gets disposed if no one else handles it.
        categoryDialog.Site = new LicensingSite(categoryDialog, LicensingContext.Empty.AddContextType(this.GetStaticType()));

        categoryDialog.MultiSelect = false;
    }
}

} // namespace BriviNex.EasyOpc.Design.AlarmsAndEvents
