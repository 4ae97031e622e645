using JetBrains.Annotations;

namespace BriviNex.EasyOpc.AlarmsAndEvents
{
    /// <summary>
    /// An event category or event attribute of a server: its id and description.
    /// </summary>
    public sealed class AEElement
    {
        internal AEElement(long id, [NotNull] string description)
        {
            Id = id;
            Description = description;
        }

        /// <summary>
        /// The category id or attribute id.
        /// </summary>
        public long Id { get; }

        [NotNull]
        public string Description { get; }
    }
}
