using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// A collection editor whose "Add" offers the new-item types that the edited property declares (an attribute named
    /// NewItemTypesAttribute with a <c>Types</c> list, as the WPF designer's metadata gives), shows item images, and
    /// tells which items were removed and whether the user canceled; it can also take new items from a browse
    /// (<see cref="BrowseInstances"/>).
    /// </summary>
    public class NewItemTypesCollectionEditor : CollectionEditor2
    {
        /// <summary>
        /// Creates an editor for the collection type, with the dialog scaled by the size factor.
        /// </summary>
        public NewItemTypesCollectionEditor([NotNull] Type type, SizeF sizeFactor) : base(type)
        {
            SizeFactor = sizeFactor;
        }

        /// <summary>
        /// Raised for each item that is removed from the collection.
        /// </summary>
        public event EventHandler<InstanceEventArgs> InstanceRemoved;

        /// <summary>
        /// Gives the images shown next to the items; null shows none.
        /// </summary>
        [CanBeNull]
        public IItemPresentation ItemPresentation { get; set; }

        /// <summary>
        /// When set, the dialog gets a "Toolbox…" button that calls it and adds the instances it returns (none when the
        /// user cancels) as new items.
        /// </summary>
        [CanBeNull]
        public Func<IEnumerable<object>> BrowseInstances { get; set; }

        /// <summary>
        /// Whether the user canceled the last edit.
        /// </summary>
        public bool ChangesCanceled { get; private set; }

        /// <summary>
        /// Edits the value; <see cref="ChangesCanceled"/> tells afterwards whether the user canceled.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ChangesCanceled = false;
            _context = context;
            // The base editor may have taken its new-item types before there was a context (Mono does so when it is
            // made), so they are taken again for this context.
            typeof(CollectionEditor).GetField("newItemTypes", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(this, CreateNewItemTypes());
            return base.EditValue(context, provider, value);
        }

        /// <inheritdoc />
        protected override void CancelChanges()
        {
            ChangesCanceled = true;
            base.CancelChanges();
        }

        /// <summary>
        /// The types the property declares for new items, else the collection's item type.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            Type[] declared = ((Context ?? _context)?.PropertyDescriptor?.Attributes.Cast<Attribute>() ?? Enumerable.Empty<Attribute>())
                .Where(attribute => attribute.GetType().Name == "NewItemTypesAttribute")
                .SelectMany(attribute => attribute.GetType().GetProperty("Types")?.GetValue(attribute) as IEnumerable<Type> ?? Enumerable.Empty<Type>())
                .Distinct().ToArray();
            return declared.Length > 0 ? declared : base.CreateNewItemTypes();
        }

        /// <summary>
        /// Hands the dialog's Add the instance being added from a browse, else creates one of the type.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            object browsed = _browsedInstance;
            _browsedInstance = null;
            return browsed ?? base.CreateInstance(itemType);
        }

        /// <summary>
        /// Tells that the instance is removed, then destroys it.
        /// </summary>
        protected override void DestroyInstance(object instance)
        {
            InstanceRemoved?.Invoke(this, new InstanceEventArgs(instance));
            base.DestroyInstance(instance);
        }

        /// <summary>
        /// The dialog, whose item list also draws the image of each item.
        /// </summary>
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            ListBox listBox = FindListBox(form);
            if (listBox != null && ItemPresentation != null)
            {
                // A list that drew itself is now drawn here, text included.
                bool drawText = listBox.DrawMode == DrawMode.Normal;
                listBox.DrawMode = drawText ? DrawMode.OwnerDrawFixed : listBox.DrawMode;
                listBox.DrawItem += (sender, e) => DrawItemImage(listBox, e, drawText);
            }
            // The browsed instances go in through the dialog's own Add button (.NET Framework's form, and Mono's), one
            // click each, so that the dialog lists them as it lists any new item.
            Button addButton = FindButtons(form, "addButton", "doAdd").FirstOrDefault();
            Button removeButton = FindButtons(form, "removeButton", "doRemove").FirstOrDefault();
            if (addButton != null && removeButton != null && BrowseInstances != null)
            {
                var browseButton = new Button
                {
                    Text = Resource1.NewItemTypesCollectionEditor_BrowseButton, AutoSize = true, Anchor = addButton.Anchor,
                    Location = new Point(removeButton.Right + 6, removeButton.Top)
                };
                browseButton.Click += (sender, e) =>
                {
                    foreach (object instance in BrowseInstances?.Invoke() ?? Enumerable.Empty<object>())
                    {
                        _browsedInstance = instance;
                        addButton.PerformClick();
                    }
                    _browsedInstance = null;
                };
                removeButton.Parent.Controls.Add(browseButton);
            }
            return form;
        }

        [CanBeNull]
        private object _browsedInstance;

        private void DrawItemImage([NotNull] ListBox listBox, [NotNull] DrawItemEventArgs e, bool drawText)
        {
            if (e.Index < 0 || e.Index >= listBox.Items.Count)
                return;
            object item = listBox.Items[e.Index];
            if (drawText)
            {
                e.DrawBackground();
                TextRenderer.DrawText(e.Graphics, listBox.GetItemText(item), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            // The dialog's list may wrap each item; the wrapped item is then its Value.
            object value = item?.GetType().GetProperty("Value")?.GetValue(item) ?? item;
            Bitmap image = ItemPresentation?.GetImage(value);
            if (image == null)
                return;
            int size = Math.Min(e.Bounds.Height, image.Height);
            e.Graphics.DrawImage(image, new Rectangle(e.Bounds.Right - size, e.Bounds.Top, size, size));
        }

        [CanBeNull]
        private ITypeDescriptorContext _context;

        [CanBeNull]
        private static ListBox FindListBox([NotNull] Control control)
        {
            foreach (Control child in control.Controls)
            {
                ListBox found = child as ListBox ?? FindListBox(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
