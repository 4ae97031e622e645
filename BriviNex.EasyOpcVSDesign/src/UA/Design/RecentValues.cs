/*
 * Holds the most recent OPC UA endpoint and node descriptors as static state. Host reads and
 * writes through the endpoint descriptor when one is stored, and otherwise through HostKeeper.
 * HostKeeper is the same BaseLib ComputerName that backs the classic server location. Both
 * descriptor setters store a new descriptor built from the given value.
 */
using JetBrains.Annotations;

#pragma warning disable 1591

namespace BriviNex.EasyOpc.UA.Design
{
    public static class RecentValues
    {
        [CanBeNull]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static UAEndpointDescriptor _endpointDescriptor;

        [CanBeNull]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static UANodeDescriptor _nodeDescriptor;

        [CanBeNull]
        public static UAEndpointDescriptor EndpointDescriptor
        {
            get { return _endpointDescriptor; }
            set
            {
                // Clearing copies the host into the shared fallback, so Host keeps returning it
                // after the descriptor is gone.
                if ((value == null) && (_endpointDescriptor != null))
                {
                    HostKeeper = _endpointDescriptor.Host;
                }

                _endpointDescriptor = (value == null) ? null : new UAEndpointDescriptor(value);
            }
        }

        [CanBeNull]
        public static string Host
        {
            get
            {
                if (_endpointDescriptor != null)
                    return _endpointDescriptor.Host;
                return HostKeeper;
            }
            set
            {
                // A null host drops the whole endpoint descriptor as well as clearing the
                // fallback.
                if (value == null)
                {
                    _endpointDescriptor = null;
                    HostKeeper = null;
                    return;
                }

                if (_endpointDescriptor != null)
                    _endpointDescriptor.Host = value;
                else
                    HostKeeper = value;
            }
        }

        [CanBeNull]
        public static UANodeDescriptor NodeDescriptor
        {
            get { return _nodeDescriptor; }
            // Only code in this assembly can set it. Unlike the endpoint, clearing it saves
            // nothing into a fallback.
            internal set { _nodeDescriptor = (value == null) ? null : new UANodeDescriptor(value); }
        }

        [CanBeNull]
        private static string HostKeeper
        {
            get { return BaseLib.Design.RecentValues.ComputerName; }
            set { BaseLib.Design.RecentValues.ComputerName = value; }
        }
    }
}
