using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using JetBrains.Annotations;

namespace BriviNex.EasyOpc.UA.OperationModel
{
    /// <summary>
    /// A collection of <see cref="UAMonitoredItemArguments"/>.
    /// </summary>
    [Editor("BriviNex.EasyOpc.UA.Design.UAMonitoredItemArgumentsCollectionEditor, " + AssemblyNames.EasyOpcVSDesign, typeof(UITypeEditor))]
    public class UAMonitoredItemArgumentsCollection : Collection<UAMonitoredItemArguments>
    {
        /// <summary>
        /// Adds the items to the end of the collection.
        /// </summary>
        public void AddRange([NotNull] IEnumerable<UAMonitoredItemArguments> items)
        {
            foreach (UAMonitoredItemArguments item in items)
                Add(item);
        }
    }
}
