using System;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;
using OpcServers;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Asks a data-access server for the nodes of its address space and the properties of its items.
    /// </summary>
    public static class DAClient
    {
        /// <summary>
        /// The branches and items in a branch of the server (null: the root branch).
        /// </summary>
        [NotNull]
        public static DANodeElement[] BrowseNodes([NotNull] ServerDescriptor serverDescriptor, [CanBeNull] DANodeDescriptor branch)
        {
            return AlarmsAndEvents.AEClient.Connect(serverDescriptor).DA.Browse(branch?.ItemId)
                .Select(n => new DANodeElement(n.Name, n.ItemId, n.IsBranch, n.IsItem)).ToArray();
        }

        /// <summary>
        /// The properties of an item of the server.
        /// </summary>
        [NotNull]
        public static DAPropertyElement[] BrowseProperties([NotNull] ServerDescriptor serverDescriptor, [NotNull] DANodeDescriptor item)
        {
            Always.RequiresNotNull(item, nameof(item));
            return AlarmsAndEvents.AEClient.Connect(serverDescriptor).DA.QueryAvailableProperties(item.ItemId)
                .Select(p => new DAPropertyElement(p.PropertyId, p.Description)).ToArray();
        }
    }
}
