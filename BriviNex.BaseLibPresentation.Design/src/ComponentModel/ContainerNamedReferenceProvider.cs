/*
 * Supplies the components that can be referred to by name: a list of components given directly,
 * plus each named component of an attached container. Adding components first removes list entries
 * with the same site names, and attaching a container removes list entries whose names its
 * components use. NamedReferences builds a new list on each read: the direct components as they
 * are, then each container component with a site name, wrapped in a NamedReference unless it
 * already is one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    internal class ContainerNamedReferenceProvider : INamedReferenceProvider
    {
        /// <summary>
        /// Components given directly; entries are matched against others only by site name.
        /// </summary>
        [NotNull]
        private readonly List<IComponent> _namedComponents = new List<IComponent>();

        // ReSharper disable once NotNullMemberIsNotInitialized
        [CanBeNull]
        private IContainer _container;

        public void AddNamedReferences([NotNull] IEnumerable<IComponent> namedComponents)
        {
            // The input is materialized once so the same items are used for both the removal and
            // the add.
            IComponent[] namedComponentArray = namedComponents.ToArray();
            RemoveReferences(namedComponentArray);
            _namedComponents.AddRange(namedComponentArray);
        }

        public void RemoveReferences([NotNull] IEnumerable<IComponent> namedComponents)
        {
            IComponent[] namedComponentArray = namedComponents.ToArray();
            if (_namedComponents.Count > 0)
            {
                foreach (IComponent namedComponentToRemove in namedComponentArray)
                {
                    // Stops early once nothing is left to remove.
                    if (_namedComponents.Count == 0)
                        break;
                    // ReSharper disable once PossibleNullReferenceException
                    if (namedComponentToRemove?.Site?.Name != null)                    
                    {
                        // Only the first entry with that name is removed, and components without a
                        // site name are ignored.
                        int namedComponentToRemoveIndex = FindIndex(namedComponentToRemove.Site.Name);
                        if (namedComponentToRemoveIndex >= 0)
                            _namedComponents.RemoveAt(namedComponentToRemoveIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any earlier container; null detaches it and removes nothing.
        /// </summary>
        public void AddContainer([CanBeNull] IContainer container)
        {
            _container = container;
            if (_container?.Components != null)
                RemoveReferences(_container.Components.Cast<IComponent>());
        }

        public System.Collections.ICollection NamedReferences
        {
            get
            {
                // A copy, so callers get a snapshot and cannot change the internal list through
                // it.
                var list = new List<IComponent>(_namedComponents);
                // ReSharper disable once PossibleNullReferenceException
                if (_container?.Components != null)
                {
                    foreach (IComponent component in _container.Components)
                    {
                        string name = component?.Site?.Name;
                        if (name != null)
                            // We do not want to "wrap" already wrapped references - it would be wasteful
                            list.Add(component as NamedReference ?? new NamedReference(name, component));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Linear search by site name, returning -1 when no entry has that name.
        /// </summary>
        private int FindIndex([NotNull] string name)
        {
            for (int index = 0; index < _namedComponents.Count; index++)
            {
                if (String.Equals(name, _namedComponents[index]?.Site?.Name))
                    return index;
            }
            return -1;
        }

        [UsedImplicitly]
        private void ObjectInvariant()
        {
        }
    }
}
