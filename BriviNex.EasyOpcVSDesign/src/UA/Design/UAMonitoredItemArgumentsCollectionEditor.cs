using System;
using System.Linq;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.EasyOpc.UA.OperationModel;


namespace BriviNex.EasyOpc.UA.Design
{
    /// <summary>
    /// Provides a user interface to editing <see cref="UAMonitoredItemArgumentsCollection"/>.
    /// </summary>
    public class UAMonitoredItemArgumentsCollectionEditor : CollectionEditor2
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public UAMonitoredItemArgumentsCollectionEditor() : base(typeof(UAMonitoredItemArgumentsCollection))
        {
            SizeFactor = BaseLib.Drawing.SizeFactors.Large;
            // The order of the items is not offered for editing.
            SupportOrdering = false;
        }

        /// <summary>
        /// Sets the items of the collection being edited equal to the specified value.
        /// </summary>
        /// <param name="editValue">The collection object to set the items of.</param>
        /// <param name="value">A <see cref="T:Object[]" /> of new items to put into the collection.</param>
        /// <returns>The new value of the collection.</returns>
        protected override object SetItems(object editValue, object[] value)
        {
            Always.RequiresNotNull(editValue, nameof(editValue));
            Always.RequiresNotNull(value, nameof(value));

            var collection = editValue as UAMonitoredItemArgumentsCollection;
            if (collection != null)
            {
                collection.Clear();
                // Cast throws if an element is not a UAMonitoredItemArguments. Cast is lazy, so
                // this happens inside AddRange, after the collection has already been cleared.
                collection.AddRange(value.Cast<UAMonitoredItemArguments>());
                return editValue;
            }
            return base.SetItems(editValue, value);
        }
    }
}
