/*
 * Lists the strong-name identity strings for this library's assemblies, which the Dependencies
 * classes turn into AssemblyName objects that toolbox items record as assemblies a dropped
 * component needs.
 */
namespace BriviNex.EasyOpc
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("BriviNex.Documentation", "CX5301:NamespaceDocClassForPublic")]
    internal static class AssemblyNames
    {
        public const string
            EasyOpcClassic = "BriviNex.EasyOpcClassic, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        /// <summary>
        /// The two raw entries differ only by the amd64 or x86 suffix in the simple name, and they
        /// share the version and token of most other entries here.
        /// </summary>
        public const string EasyOpcClassicRaw_amd64 = "App_Web_BriviNex.EasyOpcClassicRaw.amd64, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        public const string EasyOpcClassicRaw_x86 = "App_Web_BriviNex.EasyOpcClassicRaw.x86, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        public const string
            EasyOpcVSDesign = "BriviNex.EasyOpcVSDesign, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        /// <summary>
        /// This entry carries a different public key token from the rest of the class, so it cannot
        /// be derived from another entry by changing the name alone.
        /// </summary>
        public const string EasyOpcFactory = "BriviNex.EasyOpcFactory, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff";
        public const string
            EasyOpcForms = "BriviNex.EasyOpcForms, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        public const string
            EasyOpcVSToolbox = "BriviNex.EasyOpcVSToolbox, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        public const string
            EasyOpcUA = "BriviNex.EasyOpcUA, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
    }
}
