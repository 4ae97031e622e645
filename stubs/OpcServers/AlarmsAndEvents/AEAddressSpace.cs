// Stand-in for the alarms-and-events part of an OPC Classic server (see ../OpcServer.cs): the address space
// its user fills in, and the browse calls a client makes on it.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace OpcServers.AlarmsAndEvents
{
    /// <summary>
    /// The areas and sources, and the event categories with their attributes and condition names, of a server.
    /// </summary>
    public sealed class AEAddressSpace
    {
        private readonly List<AECategory> _categories = new List<AECategory>();

        /// <summary>
        /// The root of the area tree (its qualified name is empty).
        /// </summary>
        [NotNull]
        public AEArea RootArea { get; } = new AEArea("", "");

        /// <summary>
        /// Adds an event category; its id must be new.
        /// </summary>
        [NotNull]
        public AECategory AddCategory(long categoryId, [NotNull] string description)
        {
            if (_categories.Any(c => c.CategoryId == categoryId))
                throw new ArgumentException($"Category {categoryId} already exists.", nameof(categoryId));
            var category = new AECategory(categoryId, description);
            _categories.Add(category);
            return category;
        }

        /// <summary>
        /// Browse call: the event categories of the server.
        /// </summary>
        [NotNull]
        public AECategory[] QueryEventCategories()
        {
            return _categories.ToArray();
        }

        /// <summary>
        /// Browse call: the attributes of an event category.
        /// </summary>
        [NotNull]
        public AEAttribute[] QueryEventAttributes(long categoryId)
        {
            return GetCategory(categoryId).Attributes.ToArray();
        }

        /// <summary>
        /// Browse call: the condition names of an event category.
        /// </summary>
        [NotNull]
        public string[] QueryConditionNames(long categoryId)
        {
            return GetCategory(categoryId).ConditionNames.ToArray();
        }

        /// <summary>
        /// Browse call: the area with the given qualified name (null or empty is the root).
        /// </summary>
        [NotNull]
        public AEArea GetArea([CanBeNull] string qualifiedName)
        {
            AEArea area = RootArea;
            if (string.IsNullOrEmpty(qualifiedName))
                return area;
            foreach (string name in qualifiedName.Split(AEArea.Separator))
                area = area.Areas.FirstOrDefault(a => a.Name == name)
                    ?? throw new ArgumentException($"There is no area \"{qualifiedName}\".", nameof(qualifiedName));
            return area;
        }

        [NotNull]
        private AECategory GetCategory(long categoryId)
        {
            return _categories.FirstOrDefault(c => c.CategoryId == categoryId)
                ?? throw new ArgumentException($"There is no category {categoryId}.", nameof(categoryId));
        }
    }
}
