using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviNex.BaseLib.Drawing;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// A <see cref="CollectionEditor"/> whose form can be enlarged and can leave out the reordering of items.
    /// </summary>
    public class CollectionEditor2 : CollectionEditor
    {
        /// <summary>
        /// The fields that hold the form's move up/down buttons: in the .NET Framework's form, and in Mono's.
        /// </summary>
        private static readonly string[] OrderingButtonFields = { "upButton", "downButton", "moveUp", "moveDown" };


        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionEditor2"/> class using the specified collection type.
        /// </summary>
        /// <param name="type">The type of the collection for this editor to edit.</param>
        public CollectionEditor2(Type type) : base(type)
        {
        }


        /// <summary>
        /// Gets or sets the factor by which the default size of the editor's form is multiplied.
        /// </summary>
        public SizeF SizeFactor { get; set; } = SizeFactors.Normal;

        /// <summary>
        /// Gets or sets whether the user can change the order of the items.
        /// </summary>
        public bool SupportOrdering { get; set; } = true;


        /// <summary>
        /// Creates a new form to display and edit the current collection, sized by <see cref="SizeFactor"/>,
        /// and without the move up/down buttons unless <see cref="SupportOrdering"/>.
        /// </summary>
        /// <returns>A <see cref="CollectionEditor.CollectionForm"/> to provide as the user interface for editing the collection.</returns>
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            form.Size = new Size((int) (form.Width * SizeFactor.Width), (int) (form.Height * SizeFactor.Height));
            if (!SupportOrdering)
            {
                // The form offers no switch for its ordering buttons, so they are found by their fields and hidden.
                foreach (Button button in FindButtons(form, OrderingButtonFields))
                    button.Visible = false;
            }
            return form;
        }

        /// <summary>
        /// The buttons of the form (.NET Framework's or Mono's) that the fields of these names hold, in the names' order.
        /// </summary>
        protected static IEnumerable<Button> FindButtons(Form form, params string[] fieldNames) =>
            fieldNames.Select(name => form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as Button)
                .Where(button => button != null);
    }
}
