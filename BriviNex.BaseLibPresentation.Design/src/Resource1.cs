/*
 * Gives typed access to the texts and an image stored in the assembly's embedded Resource1
 * resources. Every property asks one shared, lazily created ResourceManager for the entry whose
 * key is the property's own name, and passes the shared Culture with it. Nothing is cached at this
 * level, so each read does a fresh lookup. Setting Culture changes what every later read returns,
 * for all callers in the application domain.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// The strongly typed resources of this assembly (Resource1.resx): one property per text, named after its key.
    /// </summary>
    internal static class Resource1
    {
        /// <summary>
        /// Stays null until the manager is first asked for, then holds it. It is not set under a
        /// lock, so two threads arriving together may each build a manager; later reads get
        /// whichever was stored last, and both read the same embedded resources. The base name
        /// given there must equal the manifest name of the embedded .resources, otherwise every
        /// lookup below throws MissingManifestResourceException instead of returning text.
        /// </summary>
        [CanBeNull]
        private static ResourceManager _resourceManager;

        /// <summary>
        /// Gets the resource manager of Resource1.resx.
        /// </summary>
        [NotNull]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("BriviNex.BaseLib.Presentation.Design.Resource1", typeof(Resource1).Assembly));

        /// <summary>
        /// Gets or sets the culture the resources are looked up for; null means the current UI culture.
        /// </summary>
        [CanBeNull]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Gets the image of the "categorized" view button.
        /// </summary>
        internal static Bitmap categorized => (Bitmap)ResourceManager.GetObject(nameof(categorized), Culture);

        /// <summary>
        /// Like every string property after it, this returns null when the resources load but hold
        /// no entry with this key. The key comes from nameof, so renaming the property without
        /// renaming its .resx entry silently turns its text into null.
        /// </summary>
        internal static string BindingContextMenuProvider_BindToPointMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_BindToPointMenuAction_DisplayNameTextFormat), Culture);

        /// <summary>
        /// The lookup starts at Culture, or at the current UI culture when Culture is null, and
        /// falls back through parent cultures to the neutral resources. A satellite assembly that
        /// lacks this key therefore still yields the neutral text rather than null.
        /// </summary>
        internal static string BindingContextMenuProvider_BindToPointMenuGroup_DisplayNameText => ResourceManager.GetString(nameof(BindingContextMenuProvider_BindToPointMenuGroup_DisplayNameText), Culture);

        internal static string BindingContextMenuProvider_CollectionModelItemNotFoundText => ResourceManager.GetString(nameof(BindingContextMenuProvider_CollectionModelItemNotFoundText), Culture);

        /// <summary>
        /// Setting Culture to a specific culture makes this and every other entry ignore the
        /// thread's UI culture until Culture is set back to null.
        /// </summary>
        internal static string BindingContextMenuProvider_EditAllLiveBindingsMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_EditAllLiveBindingsMenuAction_DisplayNameTextFormat), Culture);

        internal static string BindingContextMenuProvider_EditAllLiveBindingsMenuGroup_DisplayNameText => ResourceManager.GetString(nameof(BindingContextMenuProvider_EditAllLiveBindingsMenuGroup_DisplayNameText), Culture);

        /// <summary>
        /// This key is separate from its Single counterpart further down, and each is looked up on
        /// its own, so a translation has to supply both to avoid mixing languages.
        /// </summary>
        internal static string BindingContextMenuProvider_EditLiveBindingsMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_EditLiveBindingsMenuAction_DisplayNameTextFormat), Culture);

        internal static string BindingContextMenuProvider_EditLiveBindingsMenuGroup_DisplayNameText => ResourceManager.GetString(nameof(BindingContextMenuProvider_EditLiveBindingsMenuGroup_DisplayNameText), Culture);

        internal static string BindingContextMenuProvider_EditLiveBindings_CannotSetComponentBagForSomeObjectsText => ResourceManager.GetString(nameof(BindingContextMenuProvider_EditLiveBindings_CannotSetComponentBagForSomeObjectsText), Culture);

        /// <summary>
        /// If a text whose name ends in TextFormat is passed to string.Format, its placeholders
        /// must match the arguments given. A malformed or out-of-range placeholder throws
        /// FormatException when the text is formatted, not when it is read here.
        /// </summary>
        internal static string BindingContextMenuProvider_EditLiveBindings_CannotSetComponentBagForSomeObjects_DataKeyTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_EditLiveBindings_CannotSetComponentBagForSomeObjects_DataKeyTextFormat), Culture);

        internal static string BindingContextMenuProvider_EditLiveBindings_UnknownObjectTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_EditLiveBindings_UnknownObjectTextFormat), Culture);

        internal static string BindingContextMenuProvider_EditLiveComponentBagMenuAction_DisplayNameText => ResourceManager.GetString(nameof(BindingContextMenuProvider_EditLiveComponentBagMenuAction_DisplayNameText), Culture);

        internal static string BindingContextMenuProvider_EditLiveComponentBag_ComponentBagPropertyNotFoundText => ResourceManager.GetString(nameof(BindingContextMenuProvider_EditLiveComponentBag_ComponentBagPropertyNotFoundText), Culture);

        /// <summary>
        /// The value is read anew on each access, so a caller that keeps the returned string keeps
        /// the text of the culture in force at that moment.
        /// </summary>
        internal static string BindingContextMenuProvider_IncompleteMenuActionText => ResourceManager.GetString(nameof(BindingContextMenuProvider_IncompleteMenuActionText), Culture);

        internal static string BindingContextMenuProvider_LiveBindingMenuGroup_DisplayNameText => ResourceManager.GetString(nameof(BindingContextMenuProvider_LiveBindingMenuGroup_DisplayNameText), Culture);

        internal static string BindingContextMenuProvider_NoElementIsSelectedText => ResourceManager.GetString(nameof(BindingContextMenuProvider_NoElementIsSelectedText), Culture);

        internal static string BindingContextMenuProvider_OnlineDesignMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_OnlineDesignMenuAction_DisplayNameTextFormat), Culture);

        internal static string BindingContextMenuProvider_OnlineDesignMenuGroup_DisplayNameText => ResourceManager.GetString(nameof(BindingContextMenuProvider_OnlineDesignMenuGroup_DisplayNameText), Culture);

        internal static string BindingContextMenuProvider_RemoveLiveBindingsMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_RemoveLiveBindingsMenuAction_DisplayNameTextFormat), Culture);

        internal static string BindingContextMenuProvider_RemoveLiveBindingsMenuGroup_DisplayNameText => ResourceManager.GetString(nameof(BindingContextMenuProvider_RemoveLiveBindingsMenuGroup_DisplayNameText), Culture);

        internal static string BindingContextMenuProvider_SelectionLiveBindingMenuGroup_DisplayNameText => ResourceManager.GetString(nameof(BindingContextMenuProvider_SelectionLiveBindingMenuGroup_DisplayNameText), Culture);

        internal static string BindingContextMenuProvider_SingleBindToPointMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_SingleBindToPointMenuAction_DisplayNameTextFormat), Culture);

        internal static string BindingContextMenuProvider_SingleEditAllLiveBindingsMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_SingleEditAllLiveBindingsMenuAction_DisplayNameTextFormat), Culture);

        /// <summary>
        /// This entry pairs with the one without the Single prefix; both need the same placeholders
        /// if both are formatted with the same arguments.
        /// </summary>
        internal static string BindingContextMenuProvider_SingleEditLiveBindingsMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_SingleEditLiveBindingsMenuAction_DisplayNameTextFormat), Culture);

        internal static string BindingContextMenuProvider_SingleOnlineDesignMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_SingleOnlineDesignMenuAction_DisplayNameTextFormat), Culture);

        internal static string BindingContextMenuProvider_SingleRemoveLiveBindingsMenuAction_DisplayNameTextFormat => ResourceManager.GetString(nameof(BindingContextMenuProvider_SingleRemoveLiveBindingsMenuAction_DisplayNameTextFormat), Culture);

        /// <summary>
        /// A format text such as this one is only as safe to format as the argument count its
        /// placeholders expect; an index of {1} with one argument throws.
        /// </summary>
        internal static string BindingExtenderNotFoundTextFormat => ResourceManager.GetString(nameof(BindingExtenderNotFoundTextFormat), Culture);

        internal static string ComponentBagExtensionsPropertyNotFoundText => ResourceManager.GetString(nameof(ComponentBagExtensionsPropertyNotFoundText), Culture);

        internal static string DesignerHostWasNotCreatedText => ResourceManager.GetString(nameof(DesignerHostWasNotCreatedText), Culture);

        internal static string ElementNotFoundTextFormat => ResourceManager.GetString(nameof(ElementNotFoundTextFormat), Culture);

        internal static string ExtendeeMustHaveNameTextFormat => ResourceManager.GetString(nameof(ExtendeeMustHaveNameTextFormat), Culture);

        internal static string ExtensionsCollectionNotFoundText => ResourceManager.GetString(nameof(ExtensionsCollectionNotFoundText), Culture);

        /// <summary>
        /// Like the two entries after it, this key is read only when asked for, so an entry missing
        /// from the resources shows up only when that text is first needed.
        /// </summary>
        internal static string IsolatedDomain_CannotCreateIsolatedFacadeInstanceTextFormat => ResourceManager.GetString(nameof(IsolatedDomain_CannotCreateIsolatedFacadeInstanceTextFormat), Culture);

        internal static string IsolatedDomain_CannotCreateNewApplicationDomainText => ResourceManager.GetString(nameof(IsolatedDomain_CannotCreateNewApplicationDomainText), Culture);

        internal static string IsolatedDomain_CannotRetrieveIsolatedFacadeFullNameTextFormat => ResourceManager.GetString(nameof(IsolatedDomain_CannotRetrieveIsolatedFacadeFullNameTextFormat), Culture);

        internal static string LiveExtensionsAttachedPropertyNotFoundText => ResourceManager.GetString(nameof(LiveExtensionsAttachedPropertyNotFoundText), Culture);

        internal static string ModelItemCannotBeAsExtendeeTextFormat => ResourceManager.GetString(nameof(ModelItemCannotBeAsExtendeeTextFormat), Culture);

        internal static string NamedValueCollectionEditor_CannotSaveExtenderPropertiesText => ResourceManager.GetString(nameof(NamedValueCollectionEditor_CannotSaveExtenderPropertiesText), Culture);

        internal static string NamedValueCollectionEditor_CollectionModelItemNotFoundText => ResourceManager.GetString(nameof(NamedValueCollectionEditor_CollectionModelItemNotFoundText), Culture);

        /// <summary>
        /// The key is spelled exactly as this property's name, so the .resx entry must carry the
        /// same spelling for the lookup to find it.
        /// </summary>
        internal static string NamedValueCollectionEditor_CollectionModelPropertyDoesNotCcontainCollectionText => ResourceManager.GetString(nameof(NamedValueCollectionEditor_CollectionModelPropertyDoesNotCcontainCollectionText), Culture);

        internal static string NamedValueCollectionEditor_EditingScopeDescription_CreateValueInContentPropertyText => ResourceManager.GetString(nameof(NamedValueCollectionEditor_EditingScopeDescription_CreateValueInContentPropertyText), Culture);

        /// <summary>
        /// ResourceManager matches keys case-sensitively unless its IgnoreCase is set, and it is
        /// not set here, so the casing of this name must match the .resx key letter for letter.
        /// </summary>
        internal static string NamedValueCollectionEditor_FailedtoObtainInformationText => ResourceManager.GetString(nameof(NamedValueCollectionEditor_FailedtoObtainInformationText), Culture);

        /// <summary>
        /// The name lacks the Text suffix that its neighbours have, but the key is still just the
        /// property name, with nothing appended.
        /// </summary>
        internal static string NamedValueCollectionEditor_InstanceNotFound => ResourceManager.GetString(nameof(NamedValueCollectionEditor_InstanceNotFound), Culture);

        internal static string NamedValueCollectionEditor_ModelPropertyCollectionNotFoundText => ResourceManager.GetString(nameof(NamedValueCollectionEditor_ModelPropertyCollectionNotFoundText), Culture);

        internal static string NamedValueCollectionEditor_ModelServiceNotFoundText => ResourceManager.GetString(nameof(NamedValueCollectionEditor_ModelServiceNotFoundText), Culture);

        internal static string NamedValueCollectionEditor_PrimarySelectionNotFoundText => ResourceManager.GetString(nameof(NamedValueCollectionEditor_PrimarySelectionNotFoundText), Culture);

        internal static string NamedValueCollectionEditor_VerifyBaseLibReferenceText => ResourceManager.GetString(nameof(NamedValueCollectionEditor_VerifyBaseLibReferenceText), Culture);

        internal static string NoExtenderText => ResourceManager.GetString(nameof(NoExtenderText), Culture);

        internal static string RootElementNotFoundText => ResourceManager.GetString(nameof(RootElementNotFoundText), Culture);

        /// <summary>
        /// Each of these message texts is fetched at the time it is read, so a null from a missing
        /// key reaches whoever uses it, for example as an exception message.
        /// </summary>
        internal static string SetBindingBagEditor_ExtendeeNotFoundText => ResourceManager.GetString(nameof(SetBindingBagEditor_ExtendeeNotFoundText), Culture);

        internal static string SetExtendedPropertyHaveNoParentText => ResourceManager.GetString(nameof(SetExtendedPropertyHaveNoParentText), Culture);

        internal static string SetExtendedPropertyIsUnknownText => ResourceManager.GetString(nameof(SetExtendedPropertyIsUnknownText), Culture);

        /// <summary>
        /// The LabelFormat entries carry the same formatting rule as the TextFormat ones if they
        /// are used as composite formats.
        /// </summary>
        internal static string ToolboxBrowsePresentation_CurrentNodeInformationLabelFormat => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_CurrentNodeInformationLabelFormat), Culture);

        internal static string ToolboxBrowsePresentation_DisplayNameHeaderText => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_DisplayNameHeaderText), Culture);

        internal static string ToolboxBrowsePresentation_NodesListViewLabelFormat => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_NodesListViewLabelFormat), Culture);

        internal static string ToolboxBrowsePresentation_NodesTreeLabelFormat => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_NodesTreeLabelFormat), Culture);

        internal static string ToolboxBrowsePresentation_Title => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_Title), Culture);

        /// <summary>
        /// This entry and the three after it are separate keys; a caller choosing among them picks
        /// one per case, and any of them left out of a translation falls back to the neutral text.
        /// </summary>
        internal static string ToolboxBrowsePresentation_TreeNodeNumberOfBranchesAndLeavesTextFormat => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_TreeNodeNumberOfBranchesAndLeavesTextFormat), Culture);

        internal static string ToolboxBrowsePresentation_TreeNodeNumberOfBranchesTextFormat => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_TreeNodeNumberOfBranchesTextFormat), Culture);

        internal static string ToolboxBrowsePresentation_TreeNodeNumberOfChildrenIsUnknownTextFormat => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_TreeNodeNumberOfChildrenIsUnknownTextFormat), Culture);

        internal static string ToolboxBrowsePresentation_TreeNodeNumberOfLeavesTextFormat => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_TreeNodeNumberOfLeavesTextFormat), Culture);

        internal static string ToolboxBrowsePresentation_TurnNodeInformationPaneOnOffToolStripMenuItemText => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_TurnNodeInformationPaneOnOffToolStripMenuItemText), Culture);

        internal static string ToolboxBrowsePresentation_TurnNodeInformationPaneOnOffToolStripMenuItemToolTipText => ResourceManager.GetString(nameof(ToolboxBrowsePresentation_TurnNodeInformationPaneOnOffToolStripMenuItemToolTipText), Culture);

        /// <summary>
        /// This entry is fetched through the same manager and Culture as the message texts, so
        /// switching Culture renames it on the next read.
        /// </summary>
        internal static string ToolboxBrowseSupport_RootNodeName => ResourceManager.GetString(nameof(ToolboxBrowseSupport_RootNodeName), Culture);

        internal static string ToolboxCategoryNode_UncategorizedText => ResourceManager.GetString(nameof(ToolboxCategoryNode_UncategorizedText), Culture);

        internal static string ToolboxItemNodeContent_AssemblyNameLabel => ResourceManager.GetString(nameof(ToolboxItemNodeContent_AssemblyNameLabel), Culture);

        internal static string ToolboxItemNodeContent_CompanyLabel => ResourceManager.GetString(nameof(ToolboxItemNodeContent_CompanyLabel), Culture);

        internal static string ToolboxItemNodeContent_DirectoryLabel => ResourceManager.GetString(nameof(ToolboxItemNodeContent_DirectoryLabel), Culture);

        /// <summary>
        /// As with every entry, the property name and the .resx key must stay identical, including
        /// the underscore before the final part.
        /// </summary>
        internal static string ToolboxItemNodeContent_Directory_GAC => ResourceManager.GetString(nameof(ToolboxItemNodeContent_Directory_GAC), Culture);

        internal static string ToolboxItemNodeContent_EmptyLanguage => ResourceManager.GetString(nameof(ToolboxItemNodeContent_EmptyLanguage), Culture);

        internal static string ToolboxItemNodeContent_LanguageLabel => ResourceManager.GetString(nameof(ToolboxItemNodeContent_LanguageLabel), Culture);

        internal static string ToolboxItemNodeContent_NameLabel => ResourceManager.GetString(nameof(ToolboxItemNodeContent_NameLabel), Culture);

        internal static string ToolboxItemNodeContent_NamespaceLabel => ResourceManager.GetString(nameof(ToolboxItemNodeContent_NamespaceLabel), Culture);

        /// <summary>
        /// The manager keeps the resource sets it has loaded, so repeated reads of this label, and
        /// of any other entry, do not reload the resources each time.
        /// </summary>
        internal static string ToolboxItemNodeContent_VersionLabel => ResourceManager.GetString(nameof(ToolboxItemNodeContent_VersionLabel), Culture);
    }
}
