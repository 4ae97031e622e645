/*
 * Presents a ToolboxItemNode as content with one media type, RTF, which is built on demand by
 * GetRichText. GetRichText writes one label and value line each for the item's display name,
 * namespace, assembly name, culture, version, company and assembly directory. Labels use the
 * scheme's LabelStyle; values use CodeStyle or DataStyle. GetMedia chooses the presentation scheme
 * from its rendering argument and builds the text for each call; nothing is cached.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Forms.Common;
using BriviNex.BaseLib.Media;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// A class based on <see cref="ContentObject{TData}"/>, specific to the
    /// <see cref="ToolboxItemNode"/>.
    /// </summary>
    internal class ToolboxItemNodeContent : ContentObject<ToolboxItemNode>
    {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="toolboxItemNode">The node to use as a content data.</param>
        public ToolboxItemNodeContent([NotNull] ToolboxItemNode toolboxItemNode) :
            base(toolboxItemNode.PassThroughNonNull(nameof(toolboxItemNode)))
        {
        }

        /// <summary>
        /// Gets a rich text representation of <see cref="ToolboxItemNode"/>.
        /// </summary>
        /// <param name="toolboxItemNode">The node to use.</param>
        /// <param name="presentationScheme">The presentation scheme to use.</param>
        /// <returns>The rich text.</returns>
        [NotNull]
        public static string GetRichText([NotNull] ToolboxItemNode toolboxItemNode,
            [NotNull] PresentationScheme presentationScheme)
        {
            // The text is read with ToString inside the using block, before the builder is
            // disposed.
            using (var builder = new RichTextBuilder())
            {
                // The name comes from the node's ToString, which is the item's DisplayName, or the
                // item's own ToString when DisplayName is null.
                builder.SetStyle(presentationScheme.LabelStyle).AppendText(Resource1.ToolboxItemNodeContent_NameLabel)
                    .SetStyle(presentationScheme.CodeStyle).AppendTextLine(toolboxItemNode.ToString());
                builder.SetStyle(presentationScheme.LabelStyle).AppendText(Resource1.ToolboxItemNodeContent_NamespaceLabel)
                    .SetStyle(presentationScheme.CodeStyle).AppendTextLine(toolboxItemNode.ToolboxItem.GetItemTypeNamespace() ?? "");
                builder.SetStyle(presentationScheme.LabelStyle).AppendText(Resource1.ToolboxItemNodeContent_AssemblyNameLabel)
                    .SetStyle(presentationScheme.CodeStyle).AppendTextLine(toolboxItemNode.ToolboxItem.AssemblyName?.Name ?? "");
                // A missing assembly name and an empty culture (the neutral one) are both shown as
                // the EmptyLanguage resource text rather than a blank value.
                var cultureName = toolboxItemNode.ToolboxItem.AssemblyName?.CultureName; // Can be null
                builder.SetStyle(presentationScheme.LabelStyle).AppendText(Resource1.ToolboxItemNodeContent_LanguageLabel)
                    .SetStyle(presentationScheme.DataStyle).AppendTextLine(string.IsNullOrEmpty(cultureName) ? Resource1.ToolboxItemNodeContent_EmptyLanguage : cultureName);
                builder.SetStyle(presentationScheme.LabelStyle).AppendText(Resource1.ToolboxItemNodeContent_VersionLabel)
                    .SetStyle(presentationScheme.DataStyle).AppendTextLine(toolboxItemNode.ToolboxItem.Version ?? "");
                builder.SetStyle(presentationScheme.LabelStyle).AppendText(Resource1.ToolboxItemNodeContent_CompanyLabel)
                    .SetStyle(presentationScheme.DataStyle).AppendTextLine(toolboxItemNode.ToolboxItem.Company ?? "");
                // The directory is taken from the original assembly location first. Only when that
                // location is null is the assembly name's code base converted instead, and when
                // both are missing the directory stays null.
                var assemblyFileName = toolboxItemNode.ToolboxItem.GetItemTypeOriginalAssemblyLocation();
                string? assemblyDirectory = null;
                if (assemblyFileName == null)
                {
                    var codeBase = toolboxItemNode.ToolboxItem.AssemblyName?.CodeBase;
                    if (codeBase != null)
                    {
                        assemblyDirectory = ConvertCodeBaseToDirectory(codeBase);
                    }
                }
                else
                {
                    // DirectoryName drops the file name, so a full assembly path yields just its
                    // folder.
                    assemblyDirectory = new System.IO.FileInfo(assemblyFileName).DirectoryName;
                }
                // With no AssemblyName the value is blank. With an AssemblyName but no directory
                // found, the GAC resource text is shown instead.
                builder.SetStyle(presentationScheme.LabelStyle).AppendText(Resource1.ToolboxItemNodeContent_DirectoryLabel)
                    .SetStyle(presentationScheme.DataStyle).AppendTextLine(
                        toolboxItemNode.ToolboxItem.AssemblyName == null ? ""
                        : assemblyDirectory ?? Resource1.ToolboxItemNodeContent_Directory_GAC);
                return builder.ToString();
            }
        }

        /// <summary>
        /// Gets the list of media type this content can provide.
        /// </summary>
        public override ISet<string> MediaTypes => new HashSet<string> { "application/rtf" };

        /// <summary>
        /// Gets the specified media object.
        /// </summary>
        /// <param name="mediaType">Type of the media.</param>
        /// <param name="rendering">Additional provider-specific information, defining how the provider should render the object.</param>
        /// <returns>The object.</returns>
        public override object? GetMedia(string mediaType, object? rendering)
        {
            if (mediaType == "application/rtf")
            {
                // A rendering that is null or not a PresentationScheme falls back to
                // PresentationScheme.Default.
                return GetRichText(Data, rendering as PresentationScheme ?? PresentationScheme.Default);
            }
            // Any media type other than the one listed in MediaTypes yields null.
            return null;
        }

        [NotNull]
        private static string ConvertCodeBaseToDirectory([NotNull] string codeBase)
        {
            // A null from the conversion becomes "", so the directory line shows an empty value.
            // For example, an unconvertible code base gives "", and "" ?? GAC text stays "", so
            // the GAC text is not shown.
            return FileUrlUtilities.ConvertFileUrlToDirectory(codeBase) ?? "";
        }
    }
}
