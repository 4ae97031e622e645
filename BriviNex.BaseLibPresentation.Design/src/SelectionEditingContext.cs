using JetBrains.Annotations;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Services;

namespace BriviNex.BaseLib.Presentation.Design
{

/// <summary>
/// PROVISIONAL. Used for WPF property editors that need simple editing context with selection.
/// This class is not really proper. Should have a custom factory instead.
/// </summary>
class SelectionEditingContext : EditingContext
{
    #region Private fields

    /// <summary>
    /// The manager is cached so that every call returns the same one, with the selection and copied
    /// items already set up.
    /// </summary>
    [CanBeNull]
    private ContextItemManager _contextItemManager;

    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    public SelectionEditingContext([CanBeNull] EditingContext originalEditingContext, [CanBeNull] Selection selection)
    {
        // Either argument may be null. Without an original context, new services and an empty item
        // set are used.
        _originalEditingContext = originalEditingContext;
        _selection = selection;
    }

    [CanBeNull]
    private readonly EditingContext _originalEditingContext;

    /// <summary>
    /// Create the ServiceManager. The services of the original editing context are used when available; otherwise,
    /// a new service manager is created.
    /// </summary>
    /// <returns>ServiceManager object</returns>
    protected override ServiceManager CreateServiceManager()
    {
        // The original context's services are shared, not copied. Services added through this
        // context therefore also appear in the original.
        return _originalEditingContext?.Services ??
            base.CreateServiceManager();
    }

    [CanBeNull]
    private readonly Selection _selection;

    protected override ContextItemManager CreateContextItemManager()
    {
        // Later calls return the cached manager, so the copying below happens at most once.
        if (_contextItemManager != null)
        {
            return _contextItemManager;
        }

        // Create the ContextItem Manager
        ContextItemManager contextItemManager = base.CreateContextItemManager();
        // The manager is cached before it is filled. A call made while filling therefore gets this
        // same instance and does not build a second one.
        _contextItemManager = contextItemManager;
        if (contextItemManager != null)
        {
            // Register our selected items with the ContextItemManager
            if (_selection != null)
            {
                // The given selection is set first. Because the copy below skips selections, it
                // stays in place.
                contextItemManager.SetValue(_selection);
            }

            // Now copy all ContextItems from the provided original context...
            ContextItemManager contextItems = _originalEditingContext?.Items;
            if (contextItems != null)
            {
                // ... but we skip any ContextItem for which the type is the same as the Selection object that we provided above.
                //     This is important to do, especially in Visual Studio, where a selection already exist. If we
                //     copied all ContextItems, including the Selection - then we would not really be able to revert back
                //     to VS selection when the PropertyValueEditor completes.
                foreach (ContextItem contextItem in contextItems)
                {
                    if ((contextItem != null) && (contextItem.ItemType != typeof(Selection)))
                    {
                        contextItemManager.SetValue(contextItem);
                    }
                }
            }
        }
        return contextItemManager;
    }

}

}
