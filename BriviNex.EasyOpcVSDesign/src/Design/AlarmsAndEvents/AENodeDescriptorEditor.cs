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
using BriviNex.EasyOpc.AlarmsAndEvents;
using BriviNex.EasyOpc.AlarmsAndEvents.Forms.Browsing;

namespace BriviNex.EasyOpc.Design.AlarmsAndEvents
{

/// <summary>
/// Type editor for properties of type <see cref="AENodeDescriptor"/>.
/// </summary>
[CLSCompliant(false)]
[Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
public class AENodeDescriptorEditor : CommonUITypeEditor, IDisposable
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
                this._aeAreaOrSourceDialog?.Dispose();
            }

            this._disposed = true;
        }
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~AENodeDescriptorEditor()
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
    private AEAreaOrSourceDialog? _aeAreaOrSourceDialog;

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
        if (this._aeAreaOrSourceDialog is null)
        {
            // MultiSelect is set before InitializeDialog runs, so an override of InitializeDialog
            // already sees single selection.
            this._aeAreaOrSourceDialog = new AEAreaOrSourceDialog
            {
                MultiSelect = false
            };
            InitializeDialog(this._aeAreaOrSourceDialog);
        }

        // Set the server to those that were set previously while the Designer was open.
        // This is updated with any value available on the Component also (but only up to Visual Studio 2013).
        ServerDescriptor? serverDescriptor = Design.RecentValues.ServerDescriptor;
        DesignUtilities.FindPropertyValueInContext(provider, SitePropertyNames.ServerDescriptor, ref serverDescriptor);
        if (serverDescriptor != null)
        {
            this._aeAreaOrSourceDialog.ServerDescriptor = serverDescriptor;
        }

        // Set the node's location to the last location that was set previously.
        string? location = Design.RecentValues.Location;

        // This looks for "Machine Name" property of the local build site (Visual Studio 2013 and earlier).
        DesignUtilities.FindPropertyValueInContext(provider, SitePropertyNames.MachineName, ref location);

        // This looks for "Location" property of the BriviNex.BaseLib site (Visual Studio 2015 and later).
        DesignUtilities.FindPropertyValueInContext(provider, SitePropertyNames.Location, ref location);

        // Location, server class and object id are written into the dialog's ServerDescriptor
        // after the whole descriptor was assigned above, so they refine it. Assigning the
        // descriptor after these steps would discard them. For the location, the Location lookup
        // runs after the Machine Name lookup, so a value it finds replaces the earlier one.
        if (location != null)
        {
            this._aeAreaOrSourceDialog.ServerDescriptor.Location = location;
        }

        // Set the node's server class to the last server class that was set previously.
        string? serverClass = Design.RecentValues.ServerClass;
        DesignUtilities.FindPropertyValueInContext(provider, SitePropertyNames.ServerClass, ref serverClass);

        if (serverClass != null)
        {
            this._aeAreaOrSourceDialog.ServerDescriptor.ServerClass = serverClass;
        }

        // Set the node's object id to the last object id that was set previously.
        string? objectId = Design.RecentValues.ObjectId;
        DesignUtilities.FindPropertyValueInContext(provider, SitePropertyNames.ObjectId, ref objectId);

        if (objectId != null)
        {
            this._aeAreaOrSourceDialog.ServerDescriptor.ObjectId = objectId;
        }

        // If there already is a value, make sure it's preselected in the dialog.
        if (value is AENodeDescriptor aeNodeDescriptor)
        {
            if (!aeNodeDescriptor.IsNull)
            {
                this._aeAreaOrSourceDialog.NodeDescriptor = aeNodeDescriptor;
            }
        }

        if (this._aeAreaOrSourceDialog.ShowDialog() != DialogResult.OK)
        {
            return value;
        }

        // Produce a new AENodeDescriptor with a possibly different value
        aeNodeDescriptor = this._aeAreaOrSourceDialog.NodeDescriptor;

        // Remember me for next time
        RecentValues.NodeDescriptor = aeNodeDescriptor; // must be non-null

        return aeNodeDescriptor;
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
    /// <param name="areaOrSourceDialog">The dialog to initialize.</param>
    protected virtual void InitializeDialog([NotNull] AEAreaOrSourceDialog areaOrSourceDialog)
    {
        Always.RequiresNotNull(areaOrSourceDialog, nameof(areaOrSourceDialog));

        // Make sure that browser gets disposed if no one else handles it.
        areaOrSourceDialog.Site = new LicensingSite(areaOrSourceDialog, LicensingContext.Empty.AddContextType(this.GetStaticType()));
    }
}

} // namespace BriviNex.EasyOpc.Design.AlarmsAndEvents
