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
using BriviNex.EasyOpc.DataAccess;
using BriviNex.EasyOpc.DataAccess.Forms.Browsing;
using ServerDescriptor = BriviNex.EasyOpc.ServerDescriptor;

namespace BriviNex.EasyOpc.Design.DataAccess
{

/// <summary>
/// Type editor for properties of type <see cref="DAPropertyId"/>.
/// </summary>
[CLSCompliant(false)]
[Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
public class DAPropertyIdEditor : CommonUITypeEditor, IDisposable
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
                this._daPropertyDialog?.Dispose();
            }

            this._disposed = true;
        }
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~DAPropertyIdEditor()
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

    /// <summary>
    /// A dialog to be used to edit a value.
    /// </summary>
    [CanBeNull]
    private DAPropertyDialog? _daPropertyDialog;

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
        if (provider == null)
        {
            return null!;
        }

        // Create the dialog if we have not done so already.
        if (this._daPropertyDialog is null)
        {
            this._daPropertyDialog = new DAPropertyDialog();
            InitializeDialog(this._daPropertyDialog);
        }

        // Set the server to those that were set previously while the Designer was open.
        // This is updated with any value available on the Component also (but only up to Visual Studio 2013).
        ServerDescriptor? serverDescriptor = Design.RecentValues.ServerDescriptor;
        DesignUtilities.FindPropertyValueInContext(provider, SitePropertyNames.ServerDescriptor, ref serverDescriptor);
        if (serverDescriptor != null)
        {
            this._daPropertyDialog.ServerDescriptor = serverDescriptor;
        }

        // Set the node to those that were set previously while the Designer was open.
        // This is updated with any value available on the Component also (available since Visual Studio 2015).
        DANodeDescriptor? nodeDescriptor = RecentValues.NodeDescriptor;
        DesignUtilities.FindPropertyValueInContext(provider, new[] { SitePropertyNames.NodeDescriptor, SitePropertyNames.DANodeDescriptor }, ref nodeDescriptor);
        if (nodeDescriptor != null)
        {
            this._daPropertyDialog.NodeDescriptor = nodeDescriptor;
        }

        // If there already is a value, make sure it's preselected in the dialog.
        if (value is DAPropertyId daProperty)
        {
            if (daProperty.InternalValue != DAPropertyIds.Null)
            {
                this._daPropertyDialog.PropertyDescriptor = daProperty;
            }
        }

        if (this._daPropertyDialog.ShowDialog() != DialogResult.OK)
        {
            return value;
        }

        // Produce a new DAPropertyId with a different value.
        daProperty = new DAPropertyId(this._daPropertyDialog.PropertyDescriptor.PropertyId);

        // Remember me for next time
        if (RecentValues.PropertyDescriptor == null)
        {
            RecentValues.PropertyDescriptor = DAPropertyDescriptor.Null;
        }
        RecentValues.PropertyDescriptor.PropertyId = daProperty;

        return daProperty;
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
    /// <param name="daPropertyDialog">The dialog to initialize.</param>
    protected virtual void InitializeDialog([NotNull] DAPropertyDialog daPropertyDialog)
    {
        Always.RequiresNotNull(daPropertyDialog, nameof(daPropertyDialog));

        // Make sure that browser gets disposed if no one else handles it.
        daPropertyDialog.Site = new LicensingSite(daPropertyDialog, LicensingContext.Empty.AddContextType(this.GetStaticType()));
    }
}

} // namespace BriviNex.EasyOpc.Design.DataAccess
