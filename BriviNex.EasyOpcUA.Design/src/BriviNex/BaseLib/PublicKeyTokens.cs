namespace BriviNex.BaseLib
{
    /// <summary>
    /// Public keys for strong-named assemblies.
    /// </summary>
    internal static class PublicKeyTokens
    {
        /// <summary>
        /// Public key token for the product assemblies.
        /// </summary>
        public const string BriviNex2004 = "6faddca41dacb409";

        /// <summary>
        /// Public key token for the test packages.
        /// </summary>
        public const string BriviNexTest2018 = "c45dd07c296c13ff";
    }
}
