// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Interaction): the model items
// selected on the design surface, kept as a context item.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Windows.Design.Model;

namespace Microsoft.Windows.Design.Interaction
{
    /// <summary>The selected model items; the first one is the primary selection.</summary>
    public class Selection : ContextItem
    {
        private readonly ModelItem[] _selectedObjects;

        /// <summary>An empty selection.</summary>
        public Selection() : this(Enumerable.Empty<ModelItem>())
        {
        }

        public Selection(IEnumerable<ModelItem> selectedObjects)
        {
            _selectedObjects = (selectedObjects ?? throw new ArgumentNullException(nameof(selectedObjects)))
                .Where(item => item != null).ToArray();
        }

        /// <summary>The first selected item, or null.</summary>
        public ModelItem PrimarySelection => _selectedObjects.FirstOrDefault();

        /// <summary>All selected items.</summary>
        public IEnumerable<ModelItem> SelectedObjects => _selectedObjects;

        public override Type ItemType => typeof(Selection);
    }
}
