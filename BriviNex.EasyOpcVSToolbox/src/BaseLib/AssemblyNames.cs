/*
 * Holds full strong-name identity strings for sibling assemblies (simple name, version, neutral
 * culture and public key token), so callers can build an AssemblyName or load a dependency by
 * exact identity. The token values are also kept as separate constants, but the strings do not
 * reference them, so a token change must be made in both places.
 */
using System.Diagnostics.CodeAnalysis;

namespace BriviNex.BaseLib
{
    [SuppressMessage("BriviNex.Documentation", "CX5302:NamespaceDocClassForNonPublic")]
    internal static class AssemblyNames
    {
        public const string BaseLib = "BriviNex.BaseLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        public const string BaseLibVSDesign = "BriviNex.BaseLibVSDesign, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        public const string BaseLibPresentationDesign = "BriviNex.BaseLibPresentation.Design, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        /// <summary>
        /// Unlike most neighbours, this entry and UnitTestLib carry the second token in
        /// PublicKeyTokens; binding by this identity fails if the token does not match the
        /// assembly's key.
        /// </summary>
        public const string BaseLibFactory = "BriviNex.BaseLibFactory, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff";
        public const string BaseLibForms = "BriviNex.BaseLibForms, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        public const string BaseLibPresentation = "BriviNex.BaseLibPresentation, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        public const string BaseLibVSToolbox = "BriviNex.BaseLibVSToolbox, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=6faddca41dacb409";
        public const string UnitTestLib = "BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff";
    }

    [SuppressMessage("BriviNex.Documentation", "CX5302:NamespaceDocClassForNonPublic")]
    internal static class PublicKeyTokens
    {
        public const string BriviNex2004 = "6faddca41dacb409";
        public const string BriviNexTest2018 = "c45dd07c296c13ff";
    }
}
