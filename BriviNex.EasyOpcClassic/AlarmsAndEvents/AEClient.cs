using System;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;
using OpcServers;

namespace BriviNex.EasyOpc.AlarmsAndEvents
{
    /// <summary>
    /// Asks an alarms-and-events server for its event categories, attributes, condition names, areas and sources.
    /// </summary>
    public static class AEClient
    {
        /// <summary>
        /// The event categories of the server.
        /// </summary>
        [NotNull]
        public static AEElement[] BrowseCategories([NotNull] ServerDescriptor serverDescriptor)
        {
            return Connect(serverDescriptor).AE.QueryEventCategories()
                .Select(c => new AEElement(c.CategoryId, c.Description)).ToArray();
        }

        /// <summary>
        /// The event attributes of a category of the server.
        /// </summary>
        [NotNull]
        public static AEElement[] BrowseAttributes([NotNull] ServerDescriptor serverDescriptor, long categoryId)
        {
            return Connect(serverDescriptor).AE.QueryEventAttributes(categoryId)
                .Select(a => new AEElement(a.AttributeId, a.Description)).ToArray();
        }

        /// <summary>
        /// The condition names of a category of the server.
        /// </summary>
        [NotNull]
        public static string[] BrowseConditionNames([NotNull] ServerDescriptor serverDescriptor, long categoryId)
        {
            return Connect(serverDescriptor).AE.QueryConditionNames(categoryId);
        }

        /// <summary>
        /// The areas, then the sources, in an area of the server (null or a null descriptor: the root area).
        /// </summary>
        [NotNull]
        public static AENodeElement[] BrowseAreasAndSources([NotNull] ServerDescriptor serverDescriptor, [CanBeNull] AENodeDescriptor area)
        {
            var parent = Connect(serverDescriptor).AE.GetArea(area?.QualifiedName);
            return parent.Areas.Select(a => new AENodeElement(a.Name, a.QualifiedName, true))
                .Concat(parent.Sources.Select(s => new AENodeElement(s, parent.Qualify(s), false))).ToArray();
        }

        /// <summary>
        /// Finds the registered server that the descriptor names, for the AE and DA clients.
        /// </summary>
        [NotNull]
        internal static OpcServer Connect([NotNull] ServerDescriptor serverDescriptor)
        {
            Always.RequiresNotNull(serverDescriptor, nameof(serverDescriptor));
            return ServerRegistry.Find(serverDescriptor.Location, serverDescriptor.ServerClass, serverDescriptor.ObjectId)
                ?? throw new InvalidOperationException($"The OPC server \"{serverDescriptor}\" is not registered.");
        }
    }
}
