/*
 * Builds full assembly names from one shared version string and a public key token, so that
 * references by name match the strongly named assemblies. Each name joins only constants, so it is
 * itself a compile-time constant and can be used inside attribute arguments.
 */
namespace BriviNex.BaseLib
{
    /// <summary>
    /// Defines constants for assembly names commonly used.
    /// </summary>
    internal static class AssemblyNames
    {
        /// <summary>
        /// The parts follow the .NET full assembly name order: simple name, Version,
        /// Culture=neutral, then PublicKeyToken.
        /// </summary>
        public const string BaseLib = "BriviNex.BaseLib, Version=" + AssemblyProperties.AssemblyVersion + ", Culture=neutral, PublicKeyToken=" + PublicKeyTokens.BriviNex2004;
        public const string BaseLibVSDesign = "BriviNex.BaseLibVSDesign, Version=" + AssemblyProperties.AssemblyVersion + ", Culture=neutral, PublicKeyToken=" + PublicKeyTokens.BriviNex2004;
        public const string BaseLibPresentationDesign = "BriviNex.BaseLibPresentation.Design, Version=" + AssemblyProperties.AssemblyVersion + ", Culture=neutral, PublicKeyToken=" + PublicKeyTokens.BriviNex2004;
        /// <summary>
        /// This entry and UnitTestLib use the test key token, while the other six use the product
        /// token, so each one resolves only against assemblies signed with the matching key.
        /// </summary>
        public const string BaseLibFactory = "BriviNex.BaseLibFactory, Version=" + AssemblyProperties.AssemblyVersion + ", Culture=neutral, PublicKeyToken=" + PublicKeyTokens.BriviNexTest2018;
        public const string BaseLibForms = "BriviNex.BaseLibForms, Version=" + AssemblyProperties.AssemblyVersion + ", Culture=neutral, PublicKeyToken=" + PublicKeyTokens.BriviNex2004;
        public const string BaseLibPresentation = "BriviNex.BaseLibPresentation, Version=" + AssemblyProperties.AssemblyVersion + ", Culture=neutral, PublicKeyToken=" + PublicKeyTokens.BriviNex2004;
        public const string BaseLibVSToolbox = "BriviNex.BaseLibVSToolbox, Version=" + AssemblyProperties.AssemblyVersion + ", Culture=neutral, PublicKeyToken=" + PublicKeyTokens.BriviNex2004;
        public const string UnitTestLib = "BriviNex.UnitTestLib, Version=" + AssemblyProperties.AssemblyVersion + ", Culture=neutral, PublicKeyToken=" + PublicKeyTokens.BriviNexTest2018;
    }
}
