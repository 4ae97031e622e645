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
/// Type editor for properties of type <see cref="long"/> that are AE attribute id's.
/// </summary>
[CLSCompliant(false)]
[Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
public class AEAttributeEditor : CommonUITypeEditor, IDisposable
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
                this._aeAttributeDialog?.Dispose();
            }

            this._disposed = true;
        }
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~AEAttributeEditor()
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
    private AEAttributeDialog? _aeAttributeDialog;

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
        if (this._aeAttributeDialog is null)
        {
            this._aeAttributeDialog = new AEAttributeDialog();
            InitializeDialog(this._aeAttributeDialog);
        }

        // Set the server to those that were set previously while the Designer was open.
        // This is updated with any value available on the Component also (but only up to Visual Studio 2013).
        ServerDescriptor? serverDescriptor = Design.RecentValues.ServerDescriptor;
        DesignUtilities.FindPropertyValueInContext(provider, SitePropertyNames.ServerDescriptor, ref serverDescriptor);
        if (serverDescriptor != null)
        {
            this._aeAttributeDialog.ServerDescriptor = serverDescriptor;
        }

        // Setting category id from the recent value or from the Component, because we won't want to show
        // attributes for all categories in the dialog.
        long categoryId = RecentValues.CategoryId;
        DesignUtilities.FindPropertyValueInContext(provider, new[]{ SitePropertyNames.CategoryId, SitePropertyNames.AECategoryId }, ref categoryId);
        if (categoryId != 0)
        {
            this._aeAttributeDialog.CategoryId = categoryId;
        }

        // Set the attribute id to the value that was set previously while the Designer was open.
        long attributeId;
        // Only a boxed long matches this case. Null or any other type, a boxed int included,
        // leaves the dialog's preselection as it was.
        switch (value)
        {
            case long i64:
                attributeId = i64;
                if (attributeId != 0)
                {
                    this._aeAttributeDialog.AttributeId = attributeId;
                }
                break;
        }

        if (this._aeAttributeDialog.ShowDialog() != DialogResult.OK)
        {
            return value;
        }

        attributeId = this._aeAttributeDialog.AttributeId;

        // Remember me for next time
        RecentValues.AttributeId = attributeId;

        return attributeId;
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
    /// <param name="attributeDialog">The dialog to initialize.</param>
    protected virtual void InitializeDialog([NotNull] AEAttributeDialog attributeDialog)
    {
        Always.RequiresNotNull(attributeDialog, nameof(attributeDialog));

        // Make sure that browser gets disposed if no one else handles it.
        attributeDialog.Site = new LicensingSite(attributeDialog, LicensingContext.Empty.AddContextType(this.GetStaticType()));

        attributeDialog.MultiSelect = false;
    }
}

} // namespace BriviNex.EasyOpc.Design.AlarmsAndEvents
