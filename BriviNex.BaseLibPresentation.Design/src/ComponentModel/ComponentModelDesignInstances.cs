/*
 * Keeps one shared design-time snapshot of a WPF root element's component bag, hosted in a
 * DesignerHost built on System.ComponentModel.Design services, so that extender properties and
 * editors can work on it. Refresh decides whether the snapshot must be rebuilt. SaveComponents
 * then drops the old host and calls FillDesigner, which clones each ICloneable component,
 * registers components, clones and named objects in the host, and records original-to-clone pairs
 * in _clones. The Prepare and Find methods look objects up through _clones and the host, and Reset
 * tears it all down. PrepareForEditing sets _contentIsBlocked; after that, Reset only raises
 * StopRaised until UnblockAndReset clears the flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Design;
using System.Xaml;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;
using BriviNex.BaseLib.Collections.Generic;
using BriviNex.BaseLib.Collections.Generic.Extensions;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.Design.Customizable;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using Component = System.ComponentModel.Component;
using IServiceContainer = System.ComponentModel.Design.IServiceContainer;

// ReSharper disable ArrangeThisQualifier
// ReSharper disable InconsistentNaming
// ReSharper disable ConditionIsAlwaysTrueOrFalse
// ReSharper disable HeuristicUnreachableCode
// ReSharper disable InvertIf
// ReSharper disable PublicConstructorInAbstractClass
// ReSharper disable UnusedAutoPropertyAccessor.Local
// ReSharper disable UnusedMember.Local
// ReSharper disable RedundantNameQualifier
#pragma warning disable 169

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    internal class ComponentModelDesignInstances: IDisposable
    {
        /// <summary>
        /// The constructor is private, so this is the only instance: every caller shares one
        /// snapshot, one set of events and one block flag.
        /// </summary>
        [NotNull]
        public static readonly ComponentModelDesignInstances Current = new ComponentModelDesignInstances();

        /// <summary>
        /// Makes Dispose act once; later calls leave the instance unchanged.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The model item the current snapshot was built from; Refresh compares it by reference to
        /// decide whether to rebuild.
        /// </summary>
        [CanBeNull]
        private ModelItem _rootModelItem;

        /// <summary>
        /// The root element behind _rootModelItem, kept so its Unloaded handler can be detached and
        /// so Refresh can spot a changed current value.
        /// </summary>
        [CanBeNull]
        private FrameworkElement _root;

        /// <summary>
        /// Components read from the root component-bag collection, holding the clone in place of
        /// each cloneable original; HasSameComponents matches the model against this list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [NotNull]
        private readonly List<IComponent> _rootComponentBag;

        /// <summary>
        /// Filled only when Refresh receives a secondary collection property, that is, from
        /// PrepareForEditing with a non-primary collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [NotNull]
        private readonly List<IComponent> _secondaryComponentBag;

        /// <summary>
        /// Maps each original object to its design copy by reference, so distinct objects that
        /// compare equal through an overridden Equals still get separate entries.
        /// </summary>
        [NotNull]
        private readonly Dictionary<object, object> _clones;

        /// <summary>
        /// Created together with _designerHost in SaveComponents and disposed with it in
        /// RemoveAllComponents.
        /// </summary>
        [CanBeNull]
        private ServiceContainer _serviceContainer;

        [CanBeNull]
        private DesignerHost _designerHost;

        // If true, something (editor) holds reference to current state of this class, and thus no "structural" changes are
        // allowed: the Root element nor components must NOT suddenly change.
        // Client may still call Reset() though.
        private bool _contentIsBlocked;

        private ComponentModelDesignInstances()
        {
            this._rootComponentBag = new List<IComponent>();
            this._secondaryComponentBag = new List<IComponent>();
            this._clones = new Dictionary<object, object>(ReferenceEqualityComparer<object>.Instance);
        }

        [field: NonSerialized]
        public event ComponentChangedEventHandler ComponentChanged;

        [field: NonSerialized]
        public event ComponentChangingEventHandler ComponentChanging;

        [field: NonSerialized]
        public event EventHandler StopRaised;

        /// <summary>
        /// Exposes the live root list itself, not a copy, so its contents change whenever the
        /// snapshot is rebuilt or reset.
        /// </summary>
        [NotNull]
        public IEnumerable<IComponent> ComponentBag
        {
            get { return _rootComponentBag; }
        }

        [CanBeNull]
        public object PrepareForObject([NotNull] ModelItem rootModelItem,
            [CanBeNull] string objectName)
        {
            // A null name skips the rebuild and goes straight to Reset; a name that is not found
            // in the rebuilt host also ends in Reset, so the caller gets null and no snapshot is
            // left behind.
            if (objectName != null)
            {
                this.Refresh(rootModelItem, true, null);
                object result = this.FindObject(objectName);
                if (result != null)
                    return result;
            }

            this.Reset();
            return null;
        }

        /// <summary>
        /// Same flow as the name overload, but the lookup goes through FindObject(object), so a
        /// value that was cloned is found through its clone.
        /// </summary>
        [CanBeNull]
        public object PrepareForObject([NotNull] ModelItem rootModelItem, [CanBeNull] object currentValue)
        {
            if (currentValue != null)
            {
                this.Refresh(rootModelItem, true, null);
                object result = this.FindObject(currentValue);
                if (result != null)
                    return result;
            }

            this.Reset();
            return null;
        }

        /// <summary>
        /// Returns the raw clone from _clones rather than the component registered in the host; a
        /// value that was not cloned yields null after a Reset.
        /// </summary>
        [CanBeNull]
        public object PrepareForClone([NotNull] ModelItem rootModelItem, [CanBeNull] object currentValue)
        {
            if (currentValue != null)
            {
                this.Refresh(rootModelItem, true, null);
                object cloneObject;
                if (this._clones.TryGetValue(currentValue, out cloneObject))
                {
                    if (cloneObject != null)
                        return cloneObject;
                }
            }

            this.Reset();
            return null;
        }

        /// <summary>
        /// Tries the clone first because the host holds clones in place of cloneable originals; a
        /// value without a clone, or whose clone is not found, is searched for directly. Both
        /// lookups give null when no host exists.
        /// </summary>
        [CanBeNull]
        public object FindObject([NotNull] object currentValue)
        {
            object cloneObject;
            if (this._clones.TryGetValue(currentValue, out cloneObject))
            {
                if (cloneObject != null)
                {
                    var result = this._designerHost?.Components?.FindComponentWithElement(cloneObject);
                    if (result != null)
                        return result;
                }
            }

            return this._designerHost?.Components?.FindComponentWithElement(currentValue);
        }

        /// <summary>
        /// Searches only the root list, not the secondary list or the host.
        /// </summary>
        [CanBeNull]
        public object FindObjectInComponentBag([NotNull] string name)
        {
            return FindObject(_rootComponentBag, name);
        }

        /// <summary>
        /// Used from the Unloaded handler and UnblockAndReset, where an exception raised while
        /// stopping listeners or disposing the host must not escape.
        /// </summary>
        public void ResetWithoutException()
        {
            try
            {
                this.Reset();
            }
            catch
            {
                // Intentionally ignored
            }
        }

        /// <summary>
        /// StopRaised is raised even while blocked, so listeners always stop; the root and the
        /// components are kept until the block is lifted.
        /// </summary>
        public void Reset()
        {
            this.StopAll();

            if (_contentIsBlocked)
                return;

            this.RemoveRoot();
            this.RemoveAllComponents();
        }

        /// <summary>
        /// The flag has to be cleared first; otherwise Reset would keep the contents that
        /// PrepareForEditing handed out.
        /// </summary>
        public void UnblockAndReset()
        {
            _contentIsBlocked = false;
            this.ResetWithoutException();
        }

        /// <summary>
        /// Works on a temporary snapshot: it rebuilds, computes the extensions and resets again,
        /// unless editing holds a block, in which case the existing snapshot is searched and left
        /// as it is.
        /// </summary>
        [NotNull]
        public IEnumerable<ComponentExtension> GetExtendedProperties([NotNull] ModelItem modelItem)
        {
            // Without a root there is no component bag to build a host from, so no extensions are
            // reported.
            ModelItem rootModelItem = modelItem.Root;
            if (rootModelItem == null)
                return Enumerable.Empty<ComponentExtension>();

            object currentValue = modelItem.GetCurrentValue();
            if (currentValue == null)
                return Enumerable.Empty<ComponentExtension>();

            NamedReference backupComponent = null;
            try
            {
                IComponent comp;

                // While blocked, Refresh and Reset must not change the host, so only objects
                // already present can be reported, and an unknown value yields an empty list.
                if (_contentIsBlocked)
                {
                    if ((comp = FindObject(currentValue) as IComponent) == null)
                        return new List<ComponentExtension>();

                    return ComponentModelDesignUtilities.GetExtenderExtensions(comp, false);
                }
                else
                {
                    // forceReset is true, so the host is always rebuilt here from the current
                    // model state.
                    this.Refresh(rootModelItem, true, null);

                    if ((comp = FindObject(currentValue) as IComponent) == null)
                    {
                        // A value absent from the host is added for this one call so extender
                        // providers can see it; a non-component is wrapped in an unnamed
                        // NamedReference, which the finally block disposes. When no host was
                        // built, nothing is added.
                        comp = currentValue as IComponent;
                        if (comp == null)
                        {
                            // A standard object
                            backupComponent = new NamedReference("", currentValue);
                            comp = backupComponent;
                        }
                        _designerHost?.Add(comp);
                    }
                }
                var extensions = ComponentModelDesignUtilities.GetExtenderExtensions(comp, false);
                // The extensions are read before Reset drops the host, so the returned collection
                // no longer depends on this snapshot.
                Reset();
                return extensions;
            }
            finally
            {
                backupComponent?.Dispose();
            }
        }

        public void AddUIService()
        {
            // Does nothing when no host exists, so it has effect only after a Refresh that built
            // one and before the next Reset.
            _designerHost?.AddService(typeof(IUIService), UIService.Current);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Unlike Reset, Dispose ignores _contentIsBlocked and always removes the root
                    // and the components.
                    this.RemoveRoot();
                    this.StopAll();
                    // Dropping the subscribers after StopAll lets them hear the stop signal one
                    // last time.
                    this.ComponentChanged = null;
                    this.ComponentChanging = null;
                    this.StopRaised = null;
                    this.RemoveAllComponents();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Compares names with ordinal string equality and returns the first match in list order,
        /// so with duplicate names later components are never found.
        /// </summary>
        [CanBeNull]
        public static object FindObject([NotNull] IList<IComponent> components, [NotNull] string name)
        {
            foreach (IComponent component in components)
            {
                if (string.Equals(component.GetObjectName(), name))
                    return component;
            }

            // Not found
            return null;
        }

        /// <summary>
        /// Fills an empty host in a fixed order: services, the root, the collection components, the
        /// named clone pairs, the named references, the unnamed clone pairs, then the named model
        /// items. After that it adjusts the copies and installs the reference service. The lists
        /// and the clones dictionary are output and are appended to, not cleared.
        /// </summary>
        internal static void FillDesigner([NotNull] ModelItem rootModel,
            [NotNull] ServiceContainer serviceContainer, [NotNull] DesignerHost designerHost,
            [NotNull] ModelProperty primaryCollectionModelProperty, [NotNull] List<IComponent> primaryObjects,
            [CanBeNull] ModelProperty secondaryCollectionModelProperty, [NotNull] List<IComponent> secondaryObjects,
            [NotNull] Dictionary<object, object> clones, [CanBeNull] out ModelProperty extensionsModelProperty,
            [CanBeNull] out PresentationContext presentationContext)
        {
            // Found from the primary collection property and passed out even when null, so callers
            // learn where the extension collection lives.
            extensionsModelProperty = ComponentModelDesignUtilities
                .GetExtensionsModelProperty(primaryCollectionModelProperty);

            // Create prerequisites for PresentationContext
            FrameworkElement rootElement;
            // Everything later needs the root element, so a root that is not a FrameworkElement
            // aborts the fill before anything is registered in the host.
            if ((rootElement = rootModel.GetCurrentValue() as FrameworkElement) == null)
                throw new InvalidOperationException(Resource1.RootElementNotFoundText);
            // This first context only exposes the root; its named references seed
            // containerNamedReferenceProvider, and the context is used again further down to
            // register those references in the host.
            var presentationContextProvider = new PresentationContextProvider
            {
                PresentationContext = new PresentationContext
                {
                    IsValid = true,
                    RootObjectProvider = new RootObjectProvider(rootElement),
                },
            };

            var containerNamedReferenceProvider = new ContainerNamedReferenceProvider();
            containerNamedReferenceProvider.AddNamedReferences(presentationContextProvider
                .GetNamedReferences().Cast<IComponent>().ToArray());

            // NameCreationService is a dependency for the below - must be before adding objects
            serviceContainer.AddService(typeof(INameCreationService), new NameCreationService(designerHost));

            // Add the root
            designerHost.Add(new NamedElement("[Root]", rootElement).ToNamedComponent(), "[Root]");

            // Gathers further original-to-clone pairs through GetObjectsForCloneName from every
            // cloned component, extension and element extension; the two loops below register them
            // in the host and in clones.
            var cloneObjects = new Dictionary<object, object>(ReferenceEqualityComparer<object>.Instance);
            // Keyed by reference, so the same component appearing twice, even once in each
            // collection, makes Add throw. Registering in the host is deferred until both
            // collections have been read.
            var cloneTargetObjects = new Dictionary<IComponent, string>(ReferenceEqualityComparer<object>.Instance);
            var allProcessedObjects = new List<IComponent>();

            if (primaryCollectionModelProperty.Collection != null)
            {
                foreach (ModelItem child in primaryCollectionModelProperty.Collection)
                {
                    if (child == null)
                        continue;

                    IComponent currentObject;
                    if ((currentObject = child.GetCurrentValue() as IComponent) == null)
                        continue;

                    IComponent componentObject = currentObject;
                    // Clone if it is ICloneable, and use resulting object for the design instance
                    IComponent cloneObject;
                    // Only a Clone result that is itself an IComponent replaces the original;
                    // otherwise the original is used as is and no entry is added to clones.
                    if ((cloneObject = (currentObject as ICloneable)?.Clone() as IComponent) != null)
                    {
                        // Throws if the same original was already cloned, for example when it
                        // appears twice in the collection.
                        clones.Add(currentObject, cloneObject);
                        componentObject = cloneObject;
                        PresentationAdjustmentUtilities
                            .GetObjectsForCloneName(currentObject, cloneObject, cloneObjects);
                    }

                    // An unnamed child is registered under an empty name.
                    string targetName = child.Name ?? "";
                    cloneTargetObjects.Add(componentObject, targetName);
                    primaryObjects.Add(componentObject);
                    allProcessedObjects.Add(componentObject);
                }
            }

            // Same steps as the primary loop, but the results go to the secondary list; this runs
            // only when a secondary property was given.
            if (secondaryCollectionModelProperty?.Collection != null)
            {
                foreach (ModelItem child in secondaryCollectionModelProperty.Collection)
                {
                    if (child == null)
                        continue;

                    IComponent currentObject;
                    if ((currentObject = child.GetCurrentValue() as IComponent) == null)
                        continue;

                    IComponent componentObject = currentObject;

                    // Clone if it is ICloneable, and use resulting object for the design instance
                    IComponent cloneObject;
                    if ((cloneObject = (currentObject as ICloneable)?.Clone() as IComponent) != null)
                    {
                        clones.Add(currentObject, cloneObject);
                        componentObject = cloneObject;
                        PresentationAdjustmentUtilities
                            .GetObjectsForCloneName(currentObject, cloneObject, cloneObjects);
                    }

                    string targetName = child.Name ?? "";
                    cloneTargetObjects.Add(componentObject, targetName);
                    secondaryObjects.Add(componentObject);
                    allProcessedObjects.Add(componentObject);
                }
            }

            foreach (KeyValuePair<IComponent, string> keyValuePair in cloneTargetObjects)
            {
                designerHost.Add(keyValuePair.Key, keyValuePair.Value);
            }

            // Extensions

            ComponentExtension[] arrayClonedComponentExtensions = null;
            // The property's value is read only when it is a ComponentExtensionCollection; any
            // other value leaves the extension steps below skipped.
            var loadedComponentExtensionCollection =
                extensionsModelProperty?.Value?.GetCurrentValue() as ComponentExtensionCollection;
            if (loadedComponentExtensionCollection != null)
            {
                arrayClonedComponentExtensions = AdjustmentDesignUtilities.CloneExtensions(
                    loadedComponentExtensionCollection);
                int count = loadedComponentExtensionCollection.Count;
                // Originals and clones are paired by index, which needs equal counts; on a
                // mismatch no clone names are gathered, but the clones are still adjusted later.
                if (arrayClonedComponentExtensions.Length == count)
                {
                    for (int i = 0; i < count; i++)
                    {
                        ComponentExtension originalExtension = loadedComponentExtensionCollection[i];
                        ComponentExtension clonedExtension = arrayClonedComponentExtensions[i];
                        if (originalExtension != null && clonedExtension != null)
                        {
                            PresentationAdjustmentUtilities.GetObjectsForCloneName(originalExtension, clonedExtension,
                                cloneObjects);
                        }
                    }
                }
            }

            // Element extensions
            var arrayElementExtensions = AdjustmentDesignUtilities.CloneAllElementExtensionsBeforeEdit(rootModel);
            // Each entry's value pairs an original ElementExtensions with its clone, and the pair
            // is mined for nested clone names just like the components.
            foreach (KeyValuePair<object, KeyValuePair<ElementExtensions, ElementExtensions>> keyValuePair in
                arrayElementExtensions)
            {
                KeyValuePair<ElementExtensions, ElementExtensions> kvp = keyValuePair.Value;
                ElementExtensions originalExtensions = kvp.Key;
                ElementExtensions clonedExtensions = kvp.Value;
                PresentationAdjustmentUtilities.GetObjectsForCloneName(originalExtensions, clonedExtensions,
                    cloneObjects);
            }


            // First pass: only pairs that carry a site name, taken from the original and otherwise
            // from the clone. A name the host already holds, such as "[Root]" or a bag component's
            // name, is not registered again.
            foreach (KeyValuePair<object, object> keyValuePair in cloneObjects)
            {
                string name = (keyValuePair.Key as IComponent)?.Site?.Name ??
                              (keyValuePair.Value as IComponent)?.Site?.Name;
                if (string.IsNullOrEmpty(name))
                    continue;
                if (designerHost.ContainsName(name))
                    continue;

                IComponent newValue;
                if ((newValue = keyValuePair.Value as IComponent) == null)
                    continue;
                object key = keyValuePair.Key;
                if (key == null)
                    continue;
                if (clones.ContainsKey(key))
                    continue; // Cloning would throw an exception

                designerHost.Add(newValue, name);
                // Recorded so later adjustments and FindObject can map the original to this
                // registered clone.
                clones.Add(key, keyValuePair.Value);
            }


            // Collects dependency objects that named references proxy, so the model-item pass
            // below does not name the same object a second time.
            var designerHostObjectCollection = new List<object>();
            // These objects are simply named (Components are handled separately)
            foreach (NamedReference namedReference in presentationContextProvider.GetNamedReferences())
            {
                if (namedReference == null) // Uninitialized structure
                    continue;
                IComponent proxiedComponent = namedReference.ProxiedObject as IComponent;
                // A name already taken keeps its earlier component. Otherwise the proxied object
                // is registered itself when it is a component, and the NamedReference wrapper when
                // it is not.
                if (!designerHost.ContainsName(namedReference.Name))
                    designerHost.Add(proxiedComponent ?? namedReference, namedReference.Name);

                DependencyObject proxiedDependencyObject;
                if ((proxiedDependencyObject = namedReference.ProxiedObject as DependencyObject) != null)
                    designerHostObjectCollection.Add(proxiedDependencyObject);
            }

            // Second pass: the clone pairs that the first pass skipped for lacking a name; their
            // clones are added with a null name.
            foreach (KeyValuePair<object, object> keyValuePair in cloneObjects)
            {
                string name = (keyValuePair.Key as IComponent)?.Site?.Name
                              ?? (keyValuePair.Value as IComponent)?.Site?.Name;
                if (!string.IsNullOrEmpty(name))
                    continue;

                IComponent newValue;
                if ((newValue = keyValuePair.Value as IComponent) == null)
                    continue;
                object key = keyValuePair.Key;
                if (key == null)
                    continue;
                if (clones.ContainsKey(key))
                    continue; // Cloning would throw an exception

                designerHost.Add(newValue, null);
                clones.Add(key, keyValuePair.Value);
            }

            // Wraps every named element in the root's content in a NamedReference so the name
            // resolver can find it; entries without a name or a current value are skipped.
            foreach (KeyValuePair<ModelItem, string> keyValuePair in rootModel.GetAllContentedModelItemsWithNames())
            {
                if (keyValuePair.Value == null)
                    continue;

                object o = keyValuePair.Key?.GetCurrentValue();
                if (o == null)
                    continue;
                if (designerHostObjectCollection.ContainsReference(o))
                    continue; // Cannot name the same object twice

                var namedReference = new NamedReference(keyValuePair.Value, o);
                designerHost.Add(namedReference, namedReference.Name);
            }

            // Added only after every Add above, so the resolver built next can see all registered
            // names.
            containerNamedReferenceProvider.AddContainer(designerHost.Container);

            // Unlike the first context, this one resolves names through the provider, which covers
            // the root's named references and the whole host container.
            presentationContext = new PresentationContext
            {
                IsValid = true,
                NameResolver = new NamedReferenceResolver(containerNamedReferenceProvider),
            };
            // With no component taken from either collection, no adjustment runs at all, including
            // the adjustment of the cloned extensions.
            if (allProcessedObjects.Any())
            {
                // Every item passes AdjustBeforeClonesAdjustment before any item gets
                // AdjustObject, so the second pass sees all items prepared by the first.
                foreach (IComponent item in allProcessedObjects)
                {
                    AdjustmentDesignUtilities.AdjustBeforeClonesAdjustment(item, clones);
                }

                foreach (IComponent item in allProcessedObjects)
                {
                    item.AdjustObject(PropertyBehaviors.BeforeEditInWinFormsMask,
                        presentationContext, clones);
                }

                if (loadedComponentExtensionCollection != null && arrayClonedComponentExtensions != null)
                {
                    AdjustmentDesignUtilities.AdjustClonedExtensions(loadedComponentExtensionCollection,
                        arrayClonedComponentExtensions,
                        presentationContext, clones);
                }

                AdjustmentDesignUtilities.AdjustAllClonedElementExtensionsBeforeEdit(
                    arrayElementExtensions, designerHost.Components,
                    presentationContext, clones);
            }

            // Registered last, once the provider holds every name, so reference lookups during
            // editing cover the whole host.
            designerHost.AddService(typeof(IReferenceService),
                new WpfReferenceService(containerNamedReferenceProvider));
        }

        [UsedImplicitly]
        private static void ClassInvariant()
        {
        }

        /// <summary>
        /// Passing forceReset false lets a caller keep the existing snapshot when the root and the
        /// component bag are unchanged.
        /// </summary>
        public void Refresh([NotNull] ModelItem rootModelItem, bool forceReset,
            [CanBeNull] ModelProperty secondaryCollectionModelProperty)
        {
            ModelProperty dummyProperty;
            this.Refresh(rootModelItem, forceReset, secondaryCollectionModelProperty, out dummyProperty);
        }

        private void Refresh([NotNull] ModelItem rootModelItem, bool forceReset,
            [CanBeNull] ModelProperty secondaryCollectionModelProperty, [CanBeNull] out ModelProperty extensionsModelProperty)
        {
            extensionsModelProperty = null;

            // With forceReset false, a rebuild is still needed when the model item or its current
            // root element differs by reference from those recorded.
            bool useRecreation = forceReset;
            if (!useRecreation)
            {
                // Both comparisons are by reference: a new model item, or a new element behind the
                // same item, counts as a change.
                if (rootModelItem != this._rootModelItem)
                    useRecreation = true;
                else if (rootModelItem.GetCurrentValue() as FrameworkElement != this._root)
                    useRecreation = true;
            }

            // If contents is the same, do not reload it
            if (!useRecreation && HasSameComponents(this._rootModelItem))
                return;

            // Reset also detaches the old root's Unloaded handler before the new root is recorded.
            // While blocked, Reset keeps the contents, and the root with its handler stays as well.
            this.Reset();
            // While blocked, the recorded root and the host stay as they are and
            // extensionsModelProperty stays null.
            if (_contentIsBlocked)
                return;
            this._rootModelItem = rootModelItem;
            this._root = rootModelItem.GetCurrentValue() as FrameworkElement;

            // Without a FrameworkElement root, no host is built and the Find methods return null
            // until the next rebuild.
            if (this._root != null)
            {
                this._root.Unloaded += _root_Unloaded;
                SaveComponents(rootModelItem, secondaryCollectionModelProperty, out extensionsModelProperty);
            }
        }

        [CanBeNull]
        private object FindObject([NotNull] string name)
        {
            return this._designerHost?.Components?.FindComponentByName(name);
        }

        /// <summary>
        /// Returns true only when the bag and the model collection match one to one by reference,
        /// after each model child is mapped through _clones. Example: bag {A', B} with A cloned as
        /// A'; model children {A, B} map to {A', B}, each removal succeeds and the copy ends empty,
        /// giving true. An extra child C is not in the copy and gives false, and a missing child
        /// leaves an entry behind, which also gives false.
        /// </summary>
        private bool HasSameComponents([NotNull] ModelItem rootModelItem)
        {
            ModelProperty collectionModelProperty
                = ComponentModelDesignUtilities.GetRootComponentBagComponentsModelProperty(rootModelItem);
            var originalComponentBag = new List<IComponent>(this._rootComponentBag);
            // Walk demanded extended properties
            if (collectionModelProperty?.Collection != null)
            {
                foreach (ModelItem child in collectionModelProperty.Collection)
                {
                    if (child == null)
                        continue;
                    IComponent checkedComponent;
                    if ((checkedComponent = child.GetCurrentValue() as IComponent) == null)
                        continue;

                    object originalCheckedComponent;
                    if (this._clones.TryGetValue(checkedComponent, out originalCheckedComponent))
                        checkedComponent = originalCheckedComponent as IComponent;
                    if (!originalComponentBag.ContainsReference(checkedComponent))
                        return false;
                    originalComponentBag.RemoveReference(checkedComponent);
                }
            }
            return !originalComponentBag.Any();
        }

        public void PrepareForEditing([NotNull] ModelItem rootModelItem,
            [NotNull] ModelProperty collectionModelProperty, [NotNull] out DesignerHost designerHost,
            [NotNull] out List<IComponent> objects, [NotNull] out Dictionary<object, object> clones,
            [CanBeNull] out ModelProperty extensionsModelProperty)
        {
            // Decides which list is handed out; the secondary collection is passed on to Refresh
            // only when it differs from the root bag property.
            bool isPrimaryProperty =
                object.Equals(ComponentModelDesignUtilities.GetRootComponentBagComponentsModelProperty(rootModelItem),
                    collectionModelProperty);

            this.Refresh(rootModelItem, true, isPrimaryProperty ? null : collectionModelProperty,
                out extensionsModelProperty);
            // Refresh builds no host when the root is not a FrameworkElement or it has no bag
            // property, so this throws instead of returning null.
            designerHost = _designerHost ?? throw new InvalidOperationException(Resource1.DesignerHostWasNotCreatedText);
            // The caller receives the live internal lists and dictionary; the block set next keeps
            // them from being cleared until UnblockAndReset.
            objects = isPrimaryProperty ? _rootComponentBag : _secondaryComponentBag;
            clones = _clones;

            _contentIsBlocked = true;
        }


        private void SaveComponents([NotNull] ModelItem rootModel,
            [CanBeNull] ModelProperty secondaryCollectionModelProperty,
            [CanBeNull] out ModelProperty extensionsModelProperty)
        {
            extensionsModelProperty = null;

            // Guarded again because clearing the components here would empty the collections
            // handed out by PrepareForEditing.
            if (_contentIsBlocked)
                return;

            // Clears the old host, the lists and clones, so FillDesigner always starts from an
            // empty state.
            this.RemoveAllComponents();

            ModelProperty collectionModelProperty = ComponentModelDesignUtilities
                .GetRootComponentBagComponentsModelProperty(rootModel);
            if (collectionModelProperty == null)
                return;

            this._serviceContainer = new ServiceContainer();
            var designerHost = new DesignerHost(this._serviceContainer);
            this._designerHost = designerHost; // Do it before holding "clones" references (e.g. in NamedReference)

            PresentationContext presentationContext;

            FillDesigner(rootModel, this._serviceContainer, designerHost, collectionModelProperty,
                this._rootComponentBag, secondaryCollectionModelProperty, this._secondaryComponentBag, this._clones,
                out extensionsModelProperty, out presentationContext);

            // Subscribed only after filling, so registrations during FillDesigner are not
            // forwarded; if FillDesigner throws, no handlers are attached, yet the assigned host
            // is still disposed by a later RemoveAllComponents.
            designerHost.ComponentChanging += _designerHost_ComponentChanging;
            designerHost.ComponentChanged += _designerHost_ComponentChanged;
        }

        /// <summary>
        /// Forwards the host's change notification under this instance as sender, so subscribers do
        /// not depend on the host, which each rebuild replaces.
        /// </summary>
        private void _designerHost_ComponentChanged([NotNull] object sender,
            [NotNull] ComponentChangedEventArgs e)
        {
            this.ComponentChanged?.Invoke(this, e);
        }

        private void _designerHost_ComponentChanging([NotNull] object sender,
            [NotNull] ComponentChangingEventArgs e)
        {
            this.ComponentChanging?.Invoke(this, e);
        }

        /// <summary>
        /// When the root leaves the visual tree, its handler is removed and the snapshot is reset;
        /// while blocked, the components stay but the root record is still cleared, so the next
        /// Refresh sees a changed root.
        /// </summary>
        private void _root_Unloaded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            this.RemoveRoot();
            this.ResetWithoutException();
        }

        public void StopAll()
        {
            this.StopRaised?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Detaches the handlers before disposing so this instance no longer forwards events from a
        /// host being thrown away.
        /// </summary>
        private void RemoveAllComponents()
        {
            DesignerHost designerHost = this._designerHost;
            if (designerHost != null)
            {
                designerHost.ComponentChanging -= _designerHost_ComponentChanging;
                designerHost.ComponentChanged -= _designerHost_ComponentChanged;
                designerHost.Dispose();
                this._designerHost = null;
            }

            this._serviceContainer?.Dispose();
            this._serviceContainer = null;
            // The lists are cleared rather than replaced, so references handed out earlier see
            // them empty.
            this._rootComponentBag.Clear();
            this._secondaryComponentBag.Clear();
            this._clones.Clear();
        }

        /// <summary>
        /// Detaching the handler keeps a discarded root from triggering a reset of a later
        /// snapshot.
        /// </summary>
        private void RemoveRoot()
        {
            this._rootModelItem = null;
            if (_root != null)
            {
                this._root.Unloaded -= _root_Unloaded;
                this._root = null;
            }
        }

        [UsedImplicitly]
        private void ObjectInvariant()
        {
        }
    }
}
