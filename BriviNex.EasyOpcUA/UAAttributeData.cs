using System;

namespace BriviNex.EasyOpc.UA
{
    /// <summary>
    /// The data of an OPC UA node attribute as a server reports it, with the times it was taken at the
    /// source and stamped by the server (UTC, and the same moments in local time).
    /// </summary>
    public class UAAttributeData
    {
        /// <summary>
        /// When the server stamped the data (UTC).
        /// </summary>
        public DateTime ServerTimestamp { get; set; }

        /// <summary>
        /// <see cref="ServerTimestamp"/> in local time.
        /// </summary>
        public DateTime ServerTimestampLocal => ToLocal(ServerTimestamp);

        /// <summary>
        /// When the source took the data (UTC).
        /// </summary>
        public DateTime SourceTimestamp { get; set; }

        /// <summary>
        /// <see cref="SourceTimestamp"/> in local time.
        /// </summary>
        public DateTime SourceTimestampLocal => ToLocal(SourceTimestamp);

        private static DateTime ToLocal(DateTime utcTime)
        {
            return DateTime.SpecifyKind(utcTime, DateTimeKind.Utc).ToLocalTime();
        }
    }
}
