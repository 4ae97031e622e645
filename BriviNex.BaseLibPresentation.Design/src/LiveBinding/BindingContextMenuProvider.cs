using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Model;
using BriviNex.BaseLib.Collections.Generic;
using BriviNex.BaseLib.Collections.Generic.Extensions;
using BriviNex.BaseLib.Connectivity;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Forms.Common;
using BriviNex.BaseLib.Forms.Connectivity;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Controls.LiveBinding;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using BriviNex.BaseLib.Presentation.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;

namespace BriviNex.BaseLib.Presentation.Design.LiveBinding
{
    #region class BindingContextMenuProvider

    /// <summary>
    /// Provides the context menu in XAML designer.
    /// </summary>
    internal class BindingContextMenuProvider : PrimarySelectionContextMenuProvider, IDisposable
    {
        #region Construction and destruction

        /// <summary>
        /// Constructor.
        /// </summary>
        public BindingContextMenuProvider()
        {
            // Only the single-name actions are put into the menu here. The matching drop-down
            // groups are created but not inserted; UpdateMenuAction swaps them in when a selection
            // gives more than one name.
            this._selectionLiveBindingMenuGroup = new MenuGroup(Resource1.BindingContextMenuProvider_SelectionLiveBindingMenuGroup_DisplayNameText) {HasDropDown = false};
            this.Items?.Add(this._selectionLiveBindingMenuGroup);

            this._bindToPointMenuAction = new NamedObjectMenuAction(Resource1.BindingContextMenuProvider_SingleBindToPointMenuAction_DisplayNameTextFormat, null) {Checkable = false};
            this._bindToPointMenuAction.Execute += this.BindToPoint_Execute;
            this._selectionLiveBindingMenuGroup.Items?.Add(this._bindToPointMenuAction);

            // Not added to any menu here. It takes the place of _bindToPointMenuAction when more
            // than one point binder name is found.
            this._bindToPointMenuGroup = new MenuGroup(Resource1.BindingContextMenuProvider_BindToPointMenuGroup_DisplayNameText) {HasDropDown = true};

            this._editLiveBindingsMenuAction = new NamedObjectMenuAction(Resource1.BindingContextMenuProvider_SingleEditLiveBindingsMenuAction_DisplayNameTextFormat, null) {Checkable = false};
            this._editLiveBindingsMenuAction.Execute += this.EditLiveBindings_Execute;
            this._selectionLiveBindingMenuGroup.Items?.Add(this._editLiveBindingsMenuAction);

            this._editLiveBindingsMenuGroup = new MenuGroup(Resource1.BindingContextMenuProvider_EditLiveBindingsMenuGroup_DisplayNameText) {HasDropDown = true};

            this._removeLiveBindingsMenuAction = new NamedObjectMenuAction(Resource1.BindingContextMenuProvider_SingleRemoveLiveBindingsMenuAction_DisplayNameTextFormat, null) {Checkable = false};
            this._removeLiveBindingsMenuAction.Execute += this.RemoveLiveBindings_Execute;
            this._selectionLiveBindingMenuGroup.Items?.Add(this._removeLiveBindingsMenuAction);

            this._removeLiveBindingsMenuGroup = new MenuGroup(Resource1.BindingContextMenuProvider_RemoveLiveBindingsMenuGroup_DisplayNameText) {HasDropDown = true};

            this._globalLiveBindingMenuGroup = new MenuGroup(Resource1.BindingContextMenuProvider_LiveBindingMenuGroup_DisplayNameText) {HasDropDown = false};
            this.Items?.Add(this._globalLiveBindingMenuGroup);

            this._editLiveComponentBagMenuAction = new MenuAction(Resource1.BindingContextMenuProvider_EditLiveComponentBagMenuAction_DisplayNameText) {Checkable = false};
            this._editLiveComponentBagMenuAction.Execute += EditLiveComponentBag_Execute;
            this._globalLiveBindingMenuGroup.Items?.Add(this._editLiveComponentBagMenuAction);

            // The ObjectName starts as null and is assigned on each status update. Change
            // monitoring is attached before Checkable is set, as UpdateMenuAction also does.
            this._onlineDesignMenuAction = new NamedObjectMenuAction(Resource1.BindingContextMenuProvider_SingleOnlineDesignMenuAction_DisplayNameTextFormat, null);
            this._onlineDesignMenuAction.AddChangedMonitoring(new OnlineChangedMonitoring(this._onlineDesignMenuAction));
            this._onlineDesignMenuAction.Checkable = true;
            this._onlineDesignMenuAction.Execute += this.OnlineDesign_Execute;
            this._globalLiveBindingMenuGroup.Items?.Add(this._onlineDesignMenuAction);

            this._onlineDesignMenuGroup = new MenuGroup(Resource1.BindingContextMenuProvider_OnlineDesignMenuGroup_DisplayNameText) {HasDropDown = true};

            this._editAllLiveBindingsMenuAction = new NamedObjectMenuAction(Resource1.BindingContextMenuProvider_SingleEditAllLiveBindingsMenuAction_DisplayNameTextFormat, null) {Checkable = false};
            this._editAllLiveBindingsMenuAction.Execute += this.EditAllLiveBindings_Execute;
            this._globalLiveBindingMenuGroup.Items?.Add(this._editAllLiveBindingsMenuAction);

            this._editAllLiveBindingsMenuGroup = new MenuGroup(Resource1.BindingContextMenuProvider_EditAllLiveBindingsMenuGroup_DisplayNameText) {HasDropDown = true};

            // All menu contents and enabled states are computed in this handler, on each status
            // update.
            this.UpdateItemStatus += this.BindingContextMenuProvider_UpdateItemStatus;
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        protected void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing, so the dialog is disposed at most
            // once.
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Dispose managed objects, if/as needed. This also includes components, if referenced directly.
                    this._pointEditorDialog.Dispose();
                }
                // Dispose unmanaged objects, if any. Set large objects to null.
                this._disposed = true;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Performs the "edit all live bindings" operation, but displays possible exception.
        /// </summary>
        /// <param name="editingContext">The "editing context". The method simply passes this value to
        /// other methods in BriviNex.BaseLib.Presentation.Design.Utilities.Utilities.</param>
        /// <param name="selection">The selection the context menu is being applied for.</param>
        /// <param name="extenderName">Object name of the binding extender.</param>
        internal static void InternalEditAllLiveBindingsWithException([CanBeNull] EditingContext editingContext, [CanBeNull] Selection selection, [CanBeNull] string extenderName)
        {
            try
            {
                InternalEditAllLiveBindings(editingContext, selection, extenderName);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex);
            }
        }

        /// <summary>
        /// Performs the "Edit LiveComponentBag" (obsolete) operation, but displays possible exception.
        /// </summary>
        /// <param name="editingContext">The "editing context". The method simply passes this value to
        /// other methods in BriviNex.BaseLib.Presentation.Design.Utilities.Utilities.</param>
        /// <param name="selection">The selection the context menu is being applied for.</param>
        internal static void EditLiveComponentBagWithException([CanBeNull] EditingContext editingContext, [CanBeNull] Selection selection)
        {
            try
            {
                InternalEditLiveComponentBag(editingContext, selection);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Updates the menu action (or group of menu actions) based on the list of names received.
        /// </summary>
        private static void UpdateMenuAction
            (
            [NotNull] MenuGroup parentMenuGroup,
            [NotNull] MenuGroup menuGroup,
            [NotNull] NamedObjectMenuAction singleMenuAction,
            [NotNull] IEnumerable<string> names,
            [NotNull] EventHandler<MenuActionEventArgs> execute,
            [NotNull] Func<string, bool> isEnabled,
            [NotNull, LocalizationRequired] string displayNameTextFormat,
            [CanBeNull] Func<string, bool> isChecked,
            [CanBeNull] Func<NamedObjectMenuAction, IChangedMonitoring> createChangeMonitoring
            )
        {
            // Bails out quietly when either item list is missing, so the menu simply stays as it
            // was.
            if (parentMenuGroup.Items == null)
            {
                // Unknown error condition (there is no array)
                return;
            }
            if (menuGroup.Items == null)
            {
                // Unknown error condition (there is no array)
                return;
            }

            // The slot in the parent menu is found from whichever form is showing now, the group
            // or the single action. This lets the two forms swap places on every update and keeps
            // the menu order fixed.
            int menuGroupIndex = parentMenuGroup.Items.IndexOf(menuGroup);
            if (menuGroupIndex < 0)
            {
                // If neither the group nor the single action is in the parent, menuGroupIndex
                // stays negative and nothing is put into the menu. The constructor inserts only
                // the single actions, so that is the form this lookup finds first.
                menuGroupIndex = parentMenuGroup.Items.IndexOf(singleMenuAction);
            }

            // The names are materialized once because they are counted, enumerated and indexed
            // below. A lazy sequence would otherwise be evaluated several times.
            string[] namesArray = names as string[] ?? names.ToArray();
            int namesCount = namesArray.Length;

            // The group is rebuilt from scratch on every call, so submenu entries from the
            // previous selection never carry over.
            menuGroup.Items.Clear();

            // Exactly one name is shown through the single action, not through a group with one
            // entry. Zero names also use the single action, with a null ObjectName.
            if (namesCount > 1)
            {
                // There is more than one name - create individual menu actions for each of them
                // inside of the (menu action) group that was prepared for this purpose.
                foreach (string name in namesArray)
                {
                    // Each entry carries its own name, so the shared execute handler can tell
                    // which entry was clicked from the sender.
                    var menuAction = new NamedObjectMenuAction(displayNameTextFormat, name);

                    // Change monitoring, if supplied
                    IChangedMonitoring changedMonitoring = createChangeMonitoring?.Invoke(menuAction);
                    if (changedMonitoring != null)
                    {
                        menuAction.AddChangedMonitoring(changedMonitoring);
                    }

                    menuAction.Checkable = false;
                    menuAction.Execute += execute;
                    menuAction.Enabled = isEnabled(name);

                    // We must first set Enabled and only then Checkable, or else the Checked property
                    // becomes ineffective. Therefore, we do not define the menuAction.Checkable in the constructor.
                    menuAction.Checkable = isChecked != null;
                    if (isChecked != null)
                    {
                        menuAction.Checked = isChecked(name);
                    }

                    menuGroup.Items.Add(menuAction);
                }
            }

            // For zero or several names the single action gets a null ObjectName. Handlers that
            // need a name reject it or pass it on as null.
            string singleName = namesCount == 1 ? namesArray.First() : null;
            singleMenuAction.ObjectName = singleName;
            // With no single name, isEnabled gets an empty string instead of null. The remove
            // predicate returns false for an empty name only if AnyBindings does, and the other
            // callers pass lambdas that always return true.
            singleMenuAction.Enabled = isEnabled(singleName ?? "");
            if (isChecked != null)
            {
                // A single action with no object name is always shown unchecked. isChecked is
                // never called with null.
                singleMenuAction.Checked = singleMenuAction.ObjectName != null && isChecked(singleMenuAction.ObjectName);
            }


            // Which form goes into the slot depends only on namesCount. For example, 3 names put
            // the group there and 1 or 0 names put the single action there.
            if (menuGroupIndex >= 0)
            {
                // There was either an existing singleMenuAction, of menuGroup - replace that back at the same place
                // in the menu.
                if (namesCount > 1)
                {
                    parentMenuGroup.Items[menuGroupIndex] = menuGroup;
                }
                else
                {
                    parentMenuGroup.Items[menuGroupIndex] = singleMenuAction;
                }
            }
        }

        /// <summary>
        /// Performs the "Edit LiveComponentBag" (obsolete) operation.
        /// </summary>
        /// <param name="sender">The "sender".</param>
        /// <param name="e">A MenuActionEventArgs that contains the data for this event.</param>
        private static void EditLiveComponentBag_Execute([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            EditLiveComponentBagWithException(e.Context, e.Selection);
        }

        /// <summary>
        /// Performs the "Edit LiveComponentBag" (obsolete) operation.
        /// </summary>
        /// <param name="editingContext">The "editing context". The method simply passes this value to
        /// other methods in BriviNex.BaseLib.Presentation.Design.Utilities.Utilities.</param>
        /// <param name="selection">The selection the context menu is being applied for.</param>
        private static void InternalEditLiveComponentBag([CanBeNull] EditingContext editingContext, [CanBeNull] Selection selection)
        {
            // ComponentBag, ModelProperty
            ComponentBag componentBag = ComponentModelDesignUtilities.GetRootComponentBag(selection?.PrimarySelection, out ModelProperty componentBagProperty);

            // Without the property there is nowhere to create or store a bag, so the operation
            // stops before anything is changed.
            if (componentBagProperty == null)
            {
                throw new InvalidOperationException(Resource1.BindingContextMenuProvider_EditLiveComponentBag_ComponentBagPropertyNotFoundText);
            }

            bool isBeingAdded = false;
            // The bag is created only when both the value is null and the XAML does not set it. A
            // bag that is null but set explicitly is left alone and leads to the exception below.
            if (componentBag == null && !componentBagProperty.IsSet)
            {
                // The ComponentBag does not exist and might be also null in the XAML code.
                // Create it now.
                componentBagProperty.SetValue(TypeDescriptor.CreateInstance(null, typeof(ComponentBag), new Type[0], new object[0]));
                // And, we might need to remove it later (if it doesn't need), thus the flag.
                isBeingAdded = true;

                // Repeat the extractons!
                componentBag = ComponentModelDesignUtilities.GetRootComponentBag(selection?.PrimarySelection, out componentBagProperty);
            }

            if (componentBagProperty == null)
            {
                throw new InvalidOperationException(Resource1.BindingContextMenuProvider_EditLiveComponentBag_ComponentBagPropertyNotFoundText);
            }
            if (componentBag == null)
            {
                throw new InvalidOperationException(Resource1.BindingContextMenuProvider_EditLiveComponentBag_ComponentBagPropertyNotFoundText);
            }

            // object ComponentBag property
            Type propertyType = componentBag.Components.GetType();

            // Get collection from ComponentBag
            ModelProperty componentsProperty;
            // The model property is used, not componentBag.Components, so that collection edits go
            // through the designer model and reach the XAML.
            componentsProperty = componentBagProperty.Value?.Properties?.Find("Components");

            Attribute[] editorAttributes = WpfVSxxxxDesignUtilities.GetAttributesPropertyValueAsArray(componentsProperty, "Components");
            if (componentsProperty?.Collection == null)
            {
                throw new InvalidOperationException(Resource1.BindingContextMenuProvider_CollectionModelItemNotFoundText);
            }

            // Edit item
            NamedValueCollectionEditor.EditNamedValueCollection(selection.PrimarySelection, propertyType, componentsProperty, componentBag, "Components", editorAttributes, ComponentBagEditor.ValidateComponents);

            // Remove actual property if needed
            if (isBeingAdded && componentsProperty.Collection.Count == 0)
            {
                componentBagProperty.ClearValue();
            }

            // The properties window is refreshed with false here, while the binding operations
            // pass true.
            WpfPropertiesWindowUtilities.Refresh(editingContext, false);
        }

        /// <summary>
        /// Performs the "Edit all live binding" operation.
        /// </summary>
        /// <param name="editingContext">The "editing context". The method simply passes this value to
        /// other methods in BriviNex.BaseLib.Presentation.Design.Utilities.Utilities.</param>
        /// <param name="selection">The selection the context menu is being applied for.</param>
        /// <param name="extenderName">Object name of the binding extender.</param>
        private static void InternalEditAllLiveBindings([CanBeNull] EditingContext editingContext, [CanBeNull] Selection selection, [CanBeNull] string extenderName)
        {
            try
            {
                ModelItem selectedControl = selection?.PrimarySelection;
                // The selection is converted before its null check, so AsExtendee has to accept a
                // null ModelItem.
                var extendee = selectedControl.AsExtendee();

                if (selectedControl == null || extendee == null)
                {
                    throw new InvalidOperationException(Resource1.BindingContextMenuProvider_NoElementIsSelectedText);
                }

                // Skip this, as we would fail with non-FrameworkElement roots
                if (!(selectedControl.Root?.GetCurrentValue() is System.Windows.FrameworkElement))
                {
                    throw new InvalidOperationException(Resource1.RootElementNotFoundText);
                }

                // BindingExtender
                if (!(ComponentModelDesignInstances.Current.PrepareForObject(selectedControl.Root, extenderName) is BindingExtender bindingExtender) 
                    || string.IsNullOrEmpty(extenderName))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resource1.BindingExtenderNotFoundTextFormat, extenderName ?? Resource1.NoExtenderText));
                }

                // Existing bindings (BindingBag)
                BindingBag oldBindingBag = bindingExtender.ComposedBindingBag;

                #region Prepare existing "missing" objects

                // Ensure existing objects (1)
                var toBeCreatedObjects = new List<object>();
                // Target components are collected from the old bag before the editor runs, because
                // ComposedBindingBag is replaced afterwards. The list is passed to
                // GetElementBindingCollections along with the new bindings.
                foreach (IAbstractBinding binding in oldBindingBag.Bindings)
                {
                    var valueTargetComponent = binding?.ValueTarget.TargetComponent;
                    if (valueTargetComponent != null)
                    {
                        // TryAddNewReference adds each component once, so targets shared by
                        // several bindings do not repeat.
                        toBeCreatedObjects.TryAddNewReference(valueTargetComponent);
                    }
                }

                // Ensure existing objects (2) - translate object "Control" to "Panel"
                if (ReferenceEquals(selectedControl, selectedControl.Root))
                {
                    extendee = WpfDesignUtilities.FindFirstNoTypeElement<Panel>(selectedControl.Root).AsExtendee();
                }

                #endregion

                #region Run actual bindings editor

                // The component for the selected element is used if one is found. Otherwise the
                // first component in the container is used, or null when the container is empty or
                // missing.
                IComponent component = extendee != null ? (bindingExtender.Container?.Components?.FindComponentWithElement(extendee)
                                                           ?? (bindingExtender.Container?.Components?.Count > 0 ? bindingExtender.Container.Components[0] : null))
                                       : null;

                // We could also use a title: ComponentModelDesignUtilities.GetTitle(element)
                BindingBag newBindingBag = new BindingBagEditor().EditBindingBag(null, component, bindingExtender.Container, oldBindingBag, false);

                #endregion

                // A null result means nothing is written back, but the finally block still resets
                // and refreshes.
                if (newBindingBag != null)
                {
                    // Create controls for bindings that have no controls
                    ComponentModelDesignInstances.Current.AddUIService();

                    #region Save new BindingBag per-element

                    // Set new BindingBag (otherwise the editor won't see the new values
                    bindingExtender.ComposedBindingBag = newBindingBag;

                    // Split to objects
                    Dictionary<object, BindingCollection> elementBindingCollections = LiveBindingDesignUtilities.GetElementBindingCollections(newBindingBag.Bindings.ToArray(), toBeCreatedObjects);

                    // Get ModelItems
                    var elements = elementBindingCollections.Keys.ToArray();
                    // elementModelItems is indexed in step with elements and
                    // bindingCollectionArray. All three come from the same dictionary, whose Keys
                    // and Values enumerate in the same order.
                    var elementModelItems = selectedControl.Root.SearchModelItems(elements);

                    // Create array back
                    BindingCollection[] bindingCollectionArray = elementBindingCollections.Values.ToArray();

                    // Save them all to their respective objects
                    // This needs to remember *all* objects that couldn't be set
                    var cannotSetObjects = new Dictionary<string, object>();

                    for (int i = 0; i < bindingCollectionArray.Length; i++)
                    {
                        ModelItem elementModelItem = elementModelItems[i];
                        if (elementModelItem == null)
                        {
                            // The element's ModelItem was not found - this covers both elements inside Resources and also the automatically
                            // created Controls. If the element is a named component, its bindings are saved by its name; otherwise, we have to give up.
                            object element = elements[i];

                            var namedReference = element as INamedReference;
                            string componentName = PresentationComponentModelUtilities.GetObjectName(element as IComponent);

                            // Only plain named components are saved by name. Named references and
                            // unnamed objects are collected and reported together after the loop.
                            if (namedReference == null && !string.IsNullOrEmpty(componentName)) // For sure!
                            {
                                // A null collection is saved as an empty array, which clears that
                                // component's bindings instead of skipping it.
                                LiveBindingDesignUtilities.SaveSetComponentBindingBag(selectedControl.Root, componentName, extenderName, bindingCollectionArray[i]?.ToArray() ?? new IAbstractBinding[0], null);
                            }
                            else
                            {
                                cannotSetObjects[string.Format(CultureInfo.CurrentCulture, Resource1.BindingContextMenuProvider_EditLiveBindings_UnknownObjectTextFormat, elements[i])] = null;
                            }
                        }
                        else
                        {
                            // A null collection is saved as an empty array here as well.
                            LiveBindingDesignUtilities.SaveSetElementBindingBag(elementModelItem, extenderName, bindingCollectionArray[i]?.ToArray() ?? new IAbstractBinding[0], null);
                        }
                    }

                    // Throw combined exception for those bindings that cannot be set
                    if (cannotSetObjects.Any())
                    {
                        // We use the Data to remember all of them.
                        var exception = new InvalidOperationException(Resource1.BindingContextMenuProvider_EditLiveBindings_CannotSetComponentBagForSomeObjectsText);
                        int i = 0;
                        foreach (var bindingPair in cannotSetObjects)
                        {
                            // The running index makes every Data key distinct, even when two
                            // objects format to the same text.
                            exception.Data.Add(string.Format(CultureInfo.CurrentCulture, Resource1.BindingContextMenuProvider_EditLiveBindings_CannotSetComponentBagForSomeObjects_DataKeyTextFormat, i++, bindingPair.Key), bindingPair.Value);
                        }
                        throw exception;
                    }
                    #endregion
                }
            }
            finally
            {
                // We must clear the "componentBags" in any case.
                ComponentModelDesignInstances.Current.Reset();

                // Force Windows Presentation Foundation designer to reread the existing values.
                WpfPropertiesWindowUtilities.Refresh(editingContext, true);
            }
        }

        /// <summary>
        /// This runs for every selection change in the design area. Any exception is swallowed so
        /// that a failure never shows a message box while the user is clicking.
        /// </summary>
        private void BindingContextMenuProvider_UpdateItemStatus([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            // This message is called for every item selection in design area
            try
            {
                ModelItem selectedControl = e.Selection?.PrimarySelection;
                var extendee = selectedControl.AsExtendee();
                // If the object is marked, check existence of all binding extenders we can find for it. Otherwise,
                // tell the algorithm to check every object (this will include also the root - this will be used for images and fonts).
                object checkExtendee = null;
                // A non-component element is wrapped in a NamedReference only for the name lookup.
                // The finally block disposes it whether or not the lookup throws.
                NamedReference namedReference = null;
                IEnumerable<string> bindingExtenderNames, pointBinderNames;
                try
                {
                    if (extendee != null)
                    {
                        if (extendee is IComponent)
                        {
                            checkExtendee = extendee;
                        }
                        else
                        {
                            // When the element has no name, a placeholder is used so the reference
                            // can still be built.
                            namedReference = new NamedReference(selectedControl.Name ?? "???", extendee);
                            checkExtendee = namedReference;
                        }
                    }

                    // Enumerate extenders for these objects (if any found)
                    LiveBindingDesignUtilities.GetPointBinderAndBindingExtenderNames(selectedControl, checkExtendee, out bindingExtenderNames, out pointBinderNames);
                }
                finally
                {
                    namedReference?.Dispose();
                }
                var noNames = Array.Empty<string>();
                // Materialized once because the same extender names feed four menu updates below.
                bindingExtenderNames = bindingExtenderNames.ToArray();

                // Without a usable selected element every selection-bound entry gets no names, so
                // each shows as a single action with no object name.
                UpdateMenuAction(this._selectionLiveBindingMenuGroup, this._bindToPointMenuGroup, this._bindToPointMenuAction,
                    extendee != null ? pointBinderNames : noNames, this.BindToPoint_Execute, any => true,
                    Resource1.BindingContextMenuProvider_BindToPointMenuAction_DisplayNameTextFormat, null, null);

                UpdateMenuAction(this._selectionLiveBindingMenuGroup, this._editLiveBindingsMenuGroup, this._editLiveBindingsMenuAction,
                    extendee != null ? bindingExtenderNames : noNames, this.EditLiveBindings_Execute, any => true,
                    Resource1.BindingContextMenuProvider_EditLiveBindingsMenuAction_DisplayNameTextFormat, null, null);

                UpdateMenuAction(this._selectionLiveBindingMenuGroup, this._removeLiveBindingsMenuGroup, this._removeLiveBindingsMenuAction,
                    extendee != null ? bindingExtenderNames : noNames, this.RemoveLiveBindings_Execute, 
                    // Is anything bound??
                    name => selectedControl != null && name != null && (LiveBindingDesignUtilities.AnyBindings(selectedControl, name)), 
                    Resource1.BindingContextMenuProvider_RemoveLiveBindingsMenuAction_DisplayNameTextFormat, null, null);

                // The component bag entry depends on no selection, so it is always enabled.
                this._editLiveComponentBagMenuAction.Enabled = true;

                UpdateMenuAction(this._globalLiveBindingMenuGroup, this._onlineDesignMenuGroup, this._onlineDesignMenuAction,
                    extendee != null ? bindingExtenderNames : noNames, this.OnlineDesign_Execute, any => true,
                    Resource1.BindingContextMenuProvider_OnlineDesignMenuAction_DisplayNameTextFormat, name => name != null && LiveBindingDesignInstances.Current.IsOnlineInDocumentOf(name, selectedControl),
                    menuAction => menuAction != null ? new OnlineChangedMonitoring(menuAction) : null);

                UpdateMenuAction(this._globalLiveBindingMenuGroup, this._editAllLiveBindingsMenuGroup, this._editAllLiveBindingsMenuAction,
                    extendee != null ? bindingExtenderNames : noNames, this.EditAllLiveBindings_Execute, any => true,
                    Resource1.BindingContextMenuProvider_EditAllLiveBindingsMenuAction_DisplayNameTextFormat, null, null);
            }
            catch
            {
                // No exception display (MessageBox)!!!
            }
        }

        /// <summary>
        /// Performs the "Bind to point" operation, but displays possible exception.
        /// </summary>
        /// <param name="sender">The "sender".</param>
        /// <param name="e">A MenuActionEventArgs that contains the data for this event.</param>
        private void BindToPoint_Execute([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            try
            {
                // Any failure is shown to the user here instead of reaching the designer.
                this.InternalBindToPoint(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex);
            }
        }

        /// <summary>
        /// Performs the "Bind to point" operation.
        /// </summary>
        /// <param name="sender">The "sender".</param>
        /// <param name="e">A MenuActionEventArgs that contains the data for this event.</param>
        private void InternalBindToPoint([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            try
            {
                ModelItem contextItem = e.Selection?.PrimarySelection;
                var extendee = contextItem.AsExtendee();

                // Both the model item and its extendee must exist; a selection that converts to
                // null is treated as no selection.
                if (contextItem == null || extendee == null)
                {
                    throw new InvalidOperationException(Resource1.BindingContextMenuProvider_NoElementIsSelectedText);
                }

                var menuAction = sender as NamedObjectMenuAction;

                ModelItem root = contextItem.Root;
                if (root == null)
                {
                    throw new InvalidOperationException(Resource1.RootElementNotFoundText);
                }

                // PointBinder
                if (ComponentModelDesignInstances.Current.PrepareForObject(root, menuAction?.ObjectName) is PointBinder pointBinder)
                {
                    BindingExtender bindingExtender = pointBinder.BindingExtender;
                    string defaultExtenderName = PresentationComponentModelUtilities.GetObjectName(pointBinder.BindingExtender);
                    if (bindingExtender == null || string.IsNullOrEmpty(defaultExtenderName))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resource1.BindingExtenderNotFoundTextFormat, defaultExtenderName ?? Resource1.NoExtenderText));
                    }

                    if (!(ComponentModelDesignInstances.Current.FindObject(extendee) is IComponent component))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resource1.ElementNotFoundTextFormat, extendee));
                    }

                    // Set Connectivity - dialog doesn't handle it itself
                    IConnectivity pointBinderConnectivity = pointBinder.Connectivity;
                    if (pointBinderConnectivity != null)
                    {
                        this._pointEditorDialog.Connectivity = pointBinderConnectivity;
                    }

                    // The fresh binding supplies a default point for the first use of the dialog.
                    PointBinding pointBinding = (PointBinding)pointBinder.CreateBinding(typeof(PointBinding));
                    // Set the PointEditorDialog's parameter
                    if (this._pointEditorDialog.Point == null)
                    {
                        this._pointEditorDialog.Point = pointBinding.Point;
                    }
                    else
                    {
                        // Later uses start from a copy of the last edited point, so the dialog
                        // never edits an instance that an earlier binding already holds. A point
                        // that is not ICloneable falls back to the new binding's default.
                        this._pointEditorDialog.Point = (this._pointEditorDialog.Point as ICloneable)?.Clone() ?? pointBinding.Point;
                    }
                    // On cancel nothing is added; the finally block still runs.
                    if (this._pointEditorDialog.ShowDialog() != DialogResult.OK)
                    {
                        // Do not process further
                        return;
                    }

                    pointBinding.Point = this._pointEditorDialog.Point;
                    pointBinding.ValueTarget.TargetComponent = component;

                    // Need to create the control now! (if it doesn't exist!)
                    ComponentModelDesignInstances.Current.AddUIService();

                    // And, now, retrieve a brand new BindingBag...
                    BindingBag newBindingBag = bindingExtender.GetBindingBag(component);
                    // The point binding is appended to the element's existing bindings, so nothing
                    // already bound to the element is replaced.
                    var addedBindings = newBindingBag.Bindings.ToList();
                    addedBindings.Add(pointBinding);

                    // Add
                    BindingBag modifiedBindingBag = new BindingBag(newBindingBag.BindingProvider, addedBindings.ToArray());
                    bindingExtender.SetBindingBag(component, modifiedBindingBag);

                    // Verify that *we* didn't make a mistake...
                    modifiedBindingBag = bindingExtender.GetBindingBag(component);

                    // Now, save the value in XAML
                    LiveBindingDesignUtilities.SaveSetBindingBag(contextItem, defaultExtenderName, modifiedBindingBag.Bindings.ToArray(), null);
                }

            }
            finally
            {
                // We must clear the "component bags" in any case.
                ComponentModelDesignInstances.Current.Reset();
                // Force Windows Presentation Foundation designer to reread the existing values.
                WpfPropertiesWindowUtilities.Refresh(e.Context, true);
            }
        }

        /// <summary>
        /// Performs the "Edit live bindings" operation, but displays possible exception.
        /// </summary>
        /// <param name="sender">The "sender".</param>
        /// <param name="e">A MenuActionEventArgs that contains the data for this event.</param>
        private void EditLiveBindings_Execute([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            try
            {
                this.InternalEditLiveBindings(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex);
            }
        }

        /// <summary>
        /// Performs the "Edit live binding" operation.
        /// </summary>
        /// <param name="sender">The "sender".</param>
        /// <param name="e">A MenuActionEventArgs that contains the data for this event.</param>
        private void InternalEditLiveBindings([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            try
            {
                ModelItem selectedControl = e.Selection?.PrimarySelection;
                var extendee = selectedControl.AsExtendee();
                if (selectedControl == null || extendee == null)
                {
                    throw new InvalidOperationException(Resource1.BindingContextMenuProvider_NoElementIsSelectedText);
                }

                // Only an entry that carries an extender name can be edited. A single action with
                // no name is rejected here.
                if (!(sender is NamedObjectMenuAction namedObjectMenuAction) || string.IsNullOrEmpty(namedObjectMenuAction.ObjectName))
                {
                    throw new InvalidOperationException(Resource1.BindingContextMenuProvider_IncompleteMenuActionText);
                }

                ModelItem root = selectedControl.Root;
                if (root == null)
                {
                    throw new InvalidOperationException(Resource1.RootElementNotFoundText);
                }

                string extenderName = namedObjectMenuAction.ObjectName;

                // BindingExtender
                if (!(ComponentModelDesignInstances.Current.PrepareForObject(root, extenderName) is BindingExtender bindingExtender))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resource1.BindingExtenderNotFoundTextFormat, extenderName ?? Resource1.NoExtenderText));
                }

                if (!(ComponentModelDesignInstances.Current.FindObject(extendee) is IComponent component))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resource1.ElementNotFoundTextFormat, extendee));
                }

                BindingBag oldBindingBag = bindingExtender.GetBindingBag(component);
                // We could also use a title: ComponentModelDesignUtilities.GetTitle(element)
                BindingBag newBindingBag = new BindingBagEditor().EditBindingBag(null, component, bindingExtender.Container, oldBindingBag, true); // MEMO: The final "true" determines that we are runnin in "element" mode
                if (newBindingBag != null)
                {
                    // Create controls for bindings that have no controls
                    ComponentModelDesignInstances.Current.AddUIService();

                    // Create a new BindingBag (otherwise the editor won't see the new values
                    bindingExtender.SetBindingBag(component, newBindingBag);

                    // Now, retrieve it again and for sure save it in XAML, since we cannot be sure whether the binding extender
                    // would do another BindingBag round-trip
                    newBindingBag = bindingExtender.GetBindingBag(component);
                    LiveBindingDesignUtilities.SaveSetBindingBag(selectedControl, extenderName, newBindingBag.Bindings.ToArray(), null);
                }
            }
            finally
            {
                // We must clear the "component bags" in any case.
                ComponentModelDesignInstances.Current.Reset();
                // Force Windows Presentation Foundation designer to reread the existing values.
                WpfPropertiesWindowUtilities.Refresh(e.Context, true);
            }
        }

        /// <summary>
        /// Clicks from senders of another type are ignored, and the extender name, possibly null,
        /// is checked further down.
        /// </summary>
        private void EditAllLiveBindings_Execute([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            if (sender is NamedObjectMenuAction namedObjectMenuAction)
            {
                // This goes through the wrapper that shows exceptions, so errors do not reach the
                // designer.
                InternalEditAllLiveBindingsWithException(e.Context, e.Selection, namedObjectMenuAction.ObjectName);
            }
        }

        /// <summary>
        /// Performs the "Online design" operation, but displays possible exception.
        /// </summary>
        /// <param name="sender">The "sender".</param>
        /// <param name="e">A MenuActionEventArgs that contains the data for this event.</param>
        private void OnlineDesign_Execute([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            try
            {
                this.InternalOnlineDesign(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex);
            }
        }

        /// <summary>
        /// Performs the "Online design" operation.
        /// </summary>
        /// <param name="sender">The "sender".</param>
        /// <param name="e">A MenuActionEventArgs that contains the data for this event.</param>
        private void InternalOnlineDesign([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            ModelItem selectedControl = e.Selection?.PrimarySelection;
            ModelItem root = selectedControl?.Root;
            if (root == null)
            {
                throw new InvalidOperationException(Resource1.RootElementNotFoundText);
            }

            var menuAction = sender as NamedObjectMenuAction;

            if (menuAction != null)
            {
                // The check mark is toggled before SetOnline, and the new state is what gets
                // applied. A sender of another type always turns online mode off.
                menuAction.Checked = !menuAction.Checked;
            }

            LiveBindingDesignInstances.Current.SetOnline(root, menuAction?.Checked ?? false, menuAction?.ObjectName, selectedControl);
        }

        /// <summary>
        /// Performs the "Remove live binding" operation, but displays possible exception.
        /// </summary>
        /// <param name="sender">The "sender".</param>
        /// <param name="e">A MenuActionEventArgs that contains the data for this event.</param>
        private void RemoveLiveBindings_Execute([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            try
            {
                this.InternalRemoveLiveBinding(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex);
            }
        }

        /// <summary>
        /// Performs the "Remove live binding" operation.
        /// </summary>
        /// <param name="sender">The "sender".</param>
        /// <param name="e">A MenuActionEventArgs that contains the data for this event.</param>
        private void InternalRemoveLiveBinding([NotNull] object sender, [NotNull] MenuActionEventArgs e)
        {
            ModelItem selectedControl = e.Selection?.PrimarySelection;
            var extendee = selectedControl.AsExtendee();
            if (selectedControl == null || extendee == null)
            {
                throw new InvalidOperationException(Resource1.BindingContextMenuProvider_NoElementIsSelectedText);
            }

            if (!(sender is NamedObjectMenuAction extenderMenuAction) || string.IsNullOrEmpty(extenderMenuAction.ObjectName))
            {
                throw new InvalidOperationException(Resource1.BindingContextMenuProvider_IncompleteMenuActionText);
            }

            string extenderName = extenderMenuAction.ObjectName;

            // Use a simple, "nulling" property bag...
            LiveBindingDesignUtilities.SaveSetBindingBag(selectedControl, extenderName, new IAbstractBinding[0], null);
            WpfPropertiesWindowUtilities.Refresh(e.Context, true);
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Flag to detect redundant calls when disposing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// PointEditorDialog control used by this provider.
        /// </summary>
        [NotNull]
        private readonly PointEditorDialog _pointEditorDialog = new PointEditorDialog();

        /// <summary>
        /// _selectionLiveBindingMenuGroup
        /// </summary>
        [NotNull]
        private readonly MenuGroup _selectionLiveBindingMenuGroup;

        /// <summary>
        /// _globalLiveBindingMenuGroup
        /// </summary>
        [NotNull]
        private readonly MenuGroup _globalLiveBindingMenuGroup;

        /// <summary>
        /// _bindToPointMenuAction
        /// </summary>
        [NotNull]
        private readonly NamedObjectMenuAction _bindToPointMenuAction;
        /// <summary>
        /// _bindToPointMenuGroup
        /// </summary>
        [NotNull]
        private readonly MenuGroup _bindToPointMenuGroup;

        /// <summary>
        /// _editLiveBindingsMenuAction
        /// </summary>
        [NotNull]
        private readonly NamedObjectMenuAction _editLiveBindingsMenuAction;
        /// <summary>
        /// _editLiveBindingsMenuGroup
        /// </summary>
        [NotNull]
        private readonly MenuGroup _editLiveBindingsMenuGroup;

        /// <summary>
        /// _editAllLiveBindingsMenuAction
        /// </summary>
        [NotNull]
        private readonly NamedObjectMenuAction _editAllLiveBindingsMenuAction;
        /// <summary>
        /// _editAllLiveBindingsMenuGroup
        /// </summary>
        [NotNull]
        private readonly MenuGroup _editAllLiveBindingsMenuGroup;

        /// <summary>
        /// _removeLiveBindingsMenuAction
        /// </summary>
        [NotNull]
        private readonly NamedObjectMenuAction _removeLiveBindingsMenuAction;
        /// <summary>
        /// _removeLiveBindingsMenuGroup
        /// </summary>
        [NotNull]
        private readonly MenuGroup _removeLiveBindingsMenuGroup;

        /// <summary>
        /// _editLiveComponentBagMenuAction
        /// </summary>
        [NotNull]
        private readonly MenuAction _editLiveComponentBagMenuAction;

        /// <summary>
        /// _onlineDesignMenuAction
        /// </summary>
        [NotNull]
        private readonly NamedObjectMenuAction _onlineDesignMenuAction;
        /// <summary>
        /// _onlineDesignMenuGroup
        /// </summary>
        [NotNull]
        private readonly MenuGroup _onlineDesignMenuGroup;

        #endregion

        /// <summary>
        /// Marked as used so the empty method is not reported as dead code.
        /// </summary>
        [UsedImplicitly]
        private void ObjectInvariant()
        {
        }
    }

    #endregion
}
