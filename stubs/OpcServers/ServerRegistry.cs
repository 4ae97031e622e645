// Stand-in for the COM registration of OPC Classic servers on the computers of a network (see OpcServer.cs).
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace OpcServers
{
    /// <summary>
    /// The servers that can be reached, by computer and server class (or object id).
    /// </summary>
    public static class ServerRegistry
    {
        private static readonly List<OpcServer> Servers = new List<OpcServer>();

        /// <summary>
        /// Registers a server, replacing one with the same server class on the same computer.
        /// </summary>
        public static void Register([NotNull] OpcServer server)
        {
            if (server == null)
                throw new ArgumentNullException(nameof(server));
            lock (Servers)
            {
                Servers.RemoveAll(s => SameComputer(s.Location, server.Location)
                    && string.Equals(s.ServerClass, server.ServerClass, StringComparison.OrdinalIgnoreCase));
                Servers.Add(server);
            }
        }

        /// <summary>
        /// Finds the server on the given computer by its server class, or by its object id when no server class is
        /// given. Returns null when there is none.
        /// </summary>
        [CanBeNull]
        public static OpcServer Find([CanBeNull] string location, [CanBeNull] string serverClass, [CanBeNull] string objectId)
        {
            bool byClass = !string.IsNullOrEmpty(serverClass);
            Guid clsid = Guid.Empty;
            if (!byClass && !Guid.TryParse(objectId, out clsid))
                return null;
            lock (Servers)
                return Servers.Find(s => SameComputer(s.Location, location) && (byClass
                    ? string.Equals(s.ServerClass, serverClass, StringComparison.OrdinalIgnoreCase)
                    : Guid.TryParse(s.ObjectId, out Guid id) && id == clsid));
        }

        private static bool SameComputer([CanBeNull] string a, [CanBeNull] string b)
        {
            return string.Equals(Normalize(a), Normalize(b), StringComparison.OrdinalIgnoreCase);
        }

        // This computer has several names: none, "localhost", and its own name.
        [NotNull]
        private static string Normalize([CanBeNull] string location)
        {
            location = location?.Trim() ?? "";
            return string.Equals(location, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(location, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                ? "" : location;
        }
    }
}
