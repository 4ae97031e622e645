/*
 * Holds the most recent location, object ID and server class as static state. While a
 * ServerDescriptor is stored, the three string properties read and write through it. Otherwise
 * they use their own fallbacks: _objectId, _serverClass, and LocationKeeper, which is BaseLib's
 * RecentValues.ComputerName. Setting the descriptor to null first copies its three values into
 * those fallbacks, so the getters keep returning the same values.
 */
using JetBrains.Annotations;
using BriviNex.BaseLib.Design;

#pragma warning disable 1591

namespace BriviNex.EasyOpc.Design
{
    public static class RecentValues
    {
        [CanBeNull]
        private static string _objectId;

        [CanBeNull]
        private static string _serverClass;

        [CanBeNull]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static ServerDescriptor _serverDescriptor;

        [CanBeNull]
        public static string Location
        {
            get
            {
                if (_serverDescriptor != null)
                    return _serverDescriptor.Location;
                return LocationKeeper;
            }
            set
            {
                // A null value discards the whole descriptor, not just its location. ObjectId and
                // ServerClass then fall back to their own fields, which this path does not
                // refresh. For example, with descriptor ObjectId "A" and _objectId "B", setting
                // Location to null makes ObjectId return "B".
                if (value == null)
                {
                    _serverDescriptor = null;
                    LocationKeeper = null;
                    return;
                }

                if (_serverDescriptor != null)
                    _serverDescriptor.Location = value;
                else
                    LocationKeeper = value;
            }
        }

        [CanBeNull]
        public static string ObjectId
        {
            get
            {
                if (_serverDescriptor != null)
                    return _serverDescriptor.ObjectId;
                return _objectId;
            }
            set
            {
                if (value == null)
                {
                    _serverDescriptor = null;
                    _objectId = null;
                    return;
                }

                if (_serverDescriptor != null)
                    _serverDescriptor.ObjectId = value;
                else
                    _objectId = value;
            }
        }

        [CanBeNull]
        public static string ServerClass
        {
            get
            {
                if (_serverDescriptor != null)
                    return _serverDescriptor.ServerClass;
                return _serverClass;
            }
            set
            {
                if (value == null)
                {
                    _serverDescriptor = null;
                    _serverClass = null;
                    return;
                }

                if (_serverDescriptor != null)
                    _serverDescriptor.ServerClass = value;
                else
                    _serverClass = value;
            }
        }

        [CanBeNull]
        public static ServerDescriptor ServerDescriptor
        {
            get { return _serverDescriptor; }
            set
            {
                // Clearing copies the location, object ID and server class into their fallbacks.
                if ((value == null) && (_serverDescriptor != null))
                {
                    LocationKeeper = _serverDescriptor.Location;
                    _objectId = _serverDescriptor.ObjectId;
                    _serverClass = _serverDescriptor.ServerClass;
                }

                // A non-null value is stored as a new ServerDescriptor built from it. Writes
                // through the string properties then go to that instance, not to the caller's. The
                // fallbacks keep their old values until the next clear.
                _serverDescriptor = (value == null) ? null : new ServerDescriptor(value);
            }
        }

        /// <summary>
        /// The location fallback is BaseLib's RecentValues.ComputerName, which the UA HostKeeper
        /// also uses. Setting either one changes what the other reads.
        /// </summary>
        [CanBeNull]
        private static string LocationKeeper
        {
            get { return BriviNex.BaseLib.Design.RecentValues.ComputerName; }
            set { BriviNex.BaseLib.Design.RecentValues.ComputerName = value; }
        }
    }
}
