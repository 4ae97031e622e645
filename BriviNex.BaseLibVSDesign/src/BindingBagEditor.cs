using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Collections.Generic;
using BriviNex.BaseLib.Collections.Generic.Extensions;
using BriviNex.BaseLib.Drawing.Design;
using BriviNex.BaseLib.Extensions;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Testing;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Provides a user interface for editing collection of bindings
    /// specified by a <see cref="BindingBag"/> object.
    /// </summary>
    [Tester(@"BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    [SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
    public class BindingBagEditor: CommonUITypeEditor
    {
        /// <summary>
        /// Gets the value of the <see cref="BindingProvider"/> property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        [CanBeNull]
        public IBindingProvider BindingProvider { get; set; }


        /// <summary>
        /// Gets the site associated with the <see cref="Component"/>.
        /// </summary>
        [CanBeNull]
        public ISite Site { get; protected set; }


        /// <summary>
        /// Creates a new binding with the specified type.
        /// </summary>
        /// <param name="itemType">Type of the item to create, typically a concrete type descending from the <see cref="AbstractBinding"/> class.</param>
        /// <returns>Newly created binding object.</returns>
        [NotNull]
        public virtual object CreateItem([NotNull] Type itemType)
        {
            Always.RequiresNotNull(itemType, nameof(itemType));
            // BindingProvider is set by EditBindingBag from the edited bag, so creating an item
            // before or outside an edit fails here.
            Always.RequiresStateNotNull(BindingProvider, Resource1.BindingBagEditor_CreateItem_NullBindingProvider);

            IAbstractBinding abstractBinding = BindingProvider.CreateBinding(itemType);
            // New bindings target the edited component. That is null when the edited instance is a
            // BindingExtender, so the target then stays unset.
            abstractBinding.ValueTarget.TargetComponent = Component;
            return abstractBinding;
        }


        /// <summary>
        /// Performs actions desirable when an item is being added.
        /// </summary>
        /// <param name="item">Item being added.</param>
        public virtual void OnAddingItem([NotNull] object item)
        {
            Always.RequiresNotNull(item, nameof(item));

            // Only items that are components are sited, and only when a container was supplied.
            if (Container != null)
            {
                IComponent component = item as IComponent;
                if (component != null)
                    Container.Add(component);
            }
        }


        /// <summary>
        /// Edits the binding bag.
        /// </summary>
        /// <param name="editorService">Editor service.</param>
        /// <param name="component">Current property component.</param>
        /// <param name="container">Container.</param>
        /// <param name="bindingBag">Original binding bag to edit.</param>
        /// <param name="singleTarget">Determines whether the editing should allow only the single target of all the bindings.</param>
        /// <returns>Binding bag containing the result of editing.</returns>
        [CanBeNull]
        public BindingBag EditBindingBag(
            [CanBeNull] IWindowsFormsEditorService editorService,
            [CanBeNull] IComponent component, [CanBeNull] IContainer container,
            [CanBeNull] BindingBag bindingBag, bool singleTarget)
        {
            // Remember the properties
            Component = component is BindingExtender ? null : component;
            // Taken from the incoming component even when it is a BindingExtender, unlike
            // Component.
            Site = component?.Site;
            Container = container;

            // Create a list of cloned bindings with their names
            IAbstractBinding[] originalBindings = bindingBag?.Bindings;
            // Bindings that are not AbstractBinding are dropped, and duplicates are removed by
            // reference. Each binding is paired with its site name so its clone can be re-added
            // under the same name.
            List<KeyValuePair<AbstractBinding, string>> originalClonedBindingsList =
                new List<KeyValuePair<AbstractBinding, string>>();
            if (originalBindings != null)
            {
                originalClonedBindingsList.AddRange(from abstractBinding in originalBindings.OfType<AbstractBinding>().Distinct(ReferenceEqualityComparer<AbstractBinding>.Instance)
                    select new KeyValuePair<AbstractBinding, string>(abstractBinding, abstractBinding?.Site?.Name)
                );
            }


            BindingProvider = bindingBag?.BindingProvider;
            // Snapshot taken before the clones are added. On cancel, anything missing from it,
            // including the clones and items created in the dialog, is removed.
            var originalComponents = this.Container?.Components?.Cast<IComponent>().ToArray();

            // Create a list of cloned bindings (without their names)
            List<AbstractBinding> clonedBindingsList = new List<AbstractBinding>();
            foreach (KeyValuePair<AbstractBinding, string> originalClonedBindingWithName in originalClonedBindingsList)
            {
                // The dialog edits clones, so the originals stay untouched until OK.
                AbstractBinding clonedBinding = (AbstractBinding) ((ICloneable) originalClonedBindingWithName.Key).Clone();
                clonedBindingsList.Add(clonedBinding);
                if (container != null)
                {
                    // The original is removed first so its site name is free for the clone. A
                    // container rejects a second component with the same name.
                    container.Remove(originalClonedBindingWithName.Key);
                    container.Add(clonedBinding, originalClonedBindingWithName.Value);
                }
            }

            BindingBagEditorForm editorForm = CreateCollectionForm();
            editorForm.BindingList = clonedBindingsList;
            editorForm.BindingBagEditor = this;
            // With singleTarget set, the dialog must not let bindings change their target.
            editorForm.AllowChangeTarget = !singleTarget;
            // Uses the editor service when one is given, otherwise shows the form as its own modal
            // dialog.
            DialogResult dialogResult = editorService != null
                ? editorService.ShowDialog(editorForm)
                : editorForm.ShowDialog();
            editorForm.Dispose();

            // Any result other than OK undoes the edit. Added components are removed and the
            // originals are re-added under their names. The null return tells the caller to keep
            // the original bag.
            if (dialogResult != DialogResult.OK)
            {
                // Cancel the new bindings (there may be new components on the form in the container)
                if (container != null && originalComponents != null)
                {
                    if (container.Components != null)
                    {
                        foreach (IComponent addedComponent in container.Components.Cast<IComponent>().Where(c => ! originalComponents.ContainsReference(c)).ToList())
                        {
                            container.Remove(addedComponent);
                        }
                    }

                    foreach (var originalClonedBindingWithName in originalClonedBindingsList)
                        container.Add(originalClonedBindingWithName.Key, originalClonedBindingWithName.Value);
                }

                return null;
            }

            // On OK the clones form the new bag with the same provider. The originals stay out of
            // the container.
            return new BindingBag(this.BindingProvider, clonedBindingsList.Cast<IAbstractBinding>().ToArray());
        }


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
            // Without a provider or an editor service, no UI can be shown and the value is
            // returned unchanged.
            if (provider == null)
                return value;

            // Try to get the service needed for displaying the UI
            IWindowsFormsEditorService editorService = provider.GetService<IWindowsFormsEditorService>();
            if (editorService == null)
                return value;

            IComponent component = (context == null ? null : context.Instance) as IComponent;
            IContainer container = context == null ? null : context.Container;
            BindingBag originalBindingBag = value as BindingBag;

            BindingBag editedBindingBag = EditBindingBag(editorService, component, container, originalBindingBag, component != null && !(component is BindingExtender));
            // A cancelled edit returns null, which maps back to the incoming value.
            return editedBindingBag ?? originalBindingBag;
        }


        /// <summary>
        /// Gets the type of UI provided, which is modal dialog.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <returns>
        /// <see cref="UITypeEditorEditStyle.Modal">UITypeEditorEditStyle.Modal</see>, if the value is not read-only, else value returned by the base method.
        /// </returns>
        [SecuritySafeCritical]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public override UITypeEditorEditStyle GetEditStyle([CanBeNull] ITypeDescriptorContext context)
        {
            // The modal editor is offered only when there is an instance to edit.
            if ((context != null) && (context.Instance != null))
                return UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(context);
        }


        /// <summary>
        /// Gets the list of new item types that can be created.
        /// </summary>
        /// <returns>List of types.</returns>
        [NotNull]
        public virtual IEnumerable<Type> GetNewItemTypes()
        {
            List<Type> result = new List<Type>();
            // Empty until EditBindingBag has set a provider.
            if (BindingProvider != null)
                result.AddRange(BindingProvider.GetBindingTypes());
            return result;
        }


        /// <summary>
        /// Determines whether the <see cref="PaintValue(PaintValueEventArgs)"/> method is supported.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <returns>
        /// <c>true</c> if the <see cref="PaintValue(PaintValueEventArgs)"/> method is supported; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public override bool GetPaintValueSupported([CanBeNull] ITypeDescriptorContext context)
        {
            return true;
        }


        /// <summary>
        /// Paints a representation of the value of the object using the specified <see cref="PaintValueEventArgs" />.
        /// </summary>
        /// <param name="e">A <see cref="PaintValueEventArgs" />  that indicates what to paint and where to paint it.</param>
        [SecuritySafeCritical]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public override void PaintValue(PaintValueEventArgs e)
        {
            Always.RequiresNotNull(e, nameof(e));

            BindingBag bindingBag = e.Value as BindingBag;
            if (bindingBag == null)
            {
                base.PaintValue(e);
                return;
            }

            // If all the bindings are from the same builder, show the builder icon
            Type bindingType = null;
            // An icon is shown only when every binding has exactly the same runtime type. An empty
            // bag or mixed types fall back to base painting.
            foreach (IAbstractBinding abstractBinding in bindingBag.Bindings)
            {
                Type currentBindingType = abstractBinding.GetType();
                if (bindingType == null)
                {
                    bindingType = currentBindingType;
                    continue;
                }
                if (currentBindingType != bindingType)
                {
                    bindingType = null;
                    break;
                }
            }
            if (bindingType == null)
            {
                base.PaintValue(e);
                return;
            }

            // Paint the image
            Bitmap bitmap = AbstractBindingEditor.GetBindingTypeBitmap(bindingType);
            // When the type has no embedded bitmap, nothing is painted, and base painting is not
            // used either.
            if (bitmap == null)
                return;

            Rectangle bounds = e.Bounds;
            // Draws a square as tall as the bounds, centred horizontally. For example, bounds at
            // (0,0) of 100×20 give a 20×20 square at x=40.
            bounds = new Rectangle(bounds.Left + ((bounds.Width - bounds.Height) / 2), bounds.Top, bounds.Height, bounds.Height);
            bitmap.MakeTransparent();
            e.Graphics?.DrawImage(bitmap, bounds);
            bitmap.Dispose();
        }


        /// <summary>
        /// Gets the component.
        /// </summary>
        [CanBeNull]
        protected IComponent Component { get; private set; }


        /// <summary>
        /// Gets the container.
        /// </summary>
        [CanBeNull]
        protected IContainer Container { get; private set; }


        /// <summary>
        /// Creates the editor collection form.
        /// </summary>
        /// <returns>Returns the editor collection form.</returns>
        [NotNull]
        protected virtual BindingBagEditorForm CreateCollectionForm()
        {
            // Derived editors override this to supply their own form.
            return new BindingBagEditorForm();
        }
    }
}
