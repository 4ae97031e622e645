// Part of the alarms-and-events stand-in server (see ../OpcServer.cs).
using System.Collections.Generic;
using JetBrains.Annotations;

namespace OpcServers.AlarmsAndEvents
{
    /// <summary>
    /// A process area: its sub-areas and the event sources in it.
    /// </summary>
    public sealed class AEArea
    {
        /// <summary>
        /// Joins the names of an area path and of a source into a qualified name.
        /// </summary>
        public const char Separator = '.';

        private readonly List<AEArea> _areas = new List<AEArea>();
        private readonly List<string> _sources = new List<string>();

        internal AEArea([NotNull] string name, [NotNull] string qualifiedName)
        {
            Name = name;
            QualifiedName = qualifiedName;
        }

        [NotNull]
        public string Name { get; }

        [NotNull]
        public string QualifiedName { get; }

        [NotNull]
        public IReadOnlyList<AEArea> Areas => _areas;

        /// <summary>
        /// The names of the sources in this area.
        /// </summary>
        [NotNull]
        public IReadOnlyList<string> Sources => _sources;

        /// <summary>
        /// Adds a sub-area.
        /// </summary>
        [NotNull]
        public AEArea AddArea([NotNull] string name)
        {
            var area = new AEArea(name, Qualify(name));
            _areas.Add(area);
            return area;
        }

        /// <summary>
        /// Adds a source to this area.
        /// </summary>
        public void AddSource([NotNull] string name)
        {
            _sources.Add(name);
        }

        /// <summary>
        /// The qualified name of a sub-area or source of this area.
        /// </summary>
        [NotNull]
        public string Qualify([NotNull] string name)
        {
            return QualifiedName.Length == 0 ? name : QualifiedName + Separator + name;
        }
    }
}
