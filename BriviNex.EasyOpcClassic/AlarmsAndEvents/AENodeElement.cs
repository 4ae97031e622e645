using JetBrains.Annotations;

namespace BriviNex.EasyOpc.AlarmsAndEvents
{
    /// <summary>
    /// An area or source found by browsing an area of a server.
    /// </summary>
    public sealed class AENodeElement
    {
        internal AENodeElement([NotNull] string name, [NotNull] string qualifiedName, bool isArea)
        {
            Name = name;
            NodeDescriptor = new AENodeDescriptor(qualifiedName);
            IsArea = isArea;
        }

        /// <summary>
        /// The name of the node within its area.
        /// </summary>
        [NotNull]
        public string Name { get; }

        [NotNull]
        public AENodeDescriptor NodeDescriptor { get; }

        /// <summary>
        /// True for an area (which can be browsed further), false for a source.
        /// </summary>
        public bool IsArea { get; }
    }
}
