using JetBrains.Annotations;

namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Values the design-time editors remember for the rest of the session, shared by all products.
    /// </summary>
    public static class RecentValues
    {
        /// <summary>
        /// The computer (host) name last used; the classic Location and the UA Host both keep it here.
        /// </summary>
        [CanBeNull]
        public static string ComputerName { get; set; }
    }
}
