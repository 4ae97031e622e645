using System;
using System.IO;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.Utilities
{
    /// <summary>
    /// Converts file URLs (such as an assembly's code base) to local paths.
    /// </summary>
    internal static class FileUrlUtilities
    {
        /// <summary>
        /// Turns "file:///C:/x/a.dll" into "C:\x\a.dll"; null for null, non-file or malformed input.
        /// </summary>
        [CanBeNull]
        public static string ConvertFileUrlToFileName([CanBeNull] string fileUrl)
        {
            if (fileUrl == null || !Uri.TryCreate(fileUrl, UriKind.Absolute, out var uri) || !uri.IsFile)
                return null;
            return uri.LocalPath;
        }

        /// <summary>
        /// Turns "file:///C:/x/a.dll" into "C:\x"; null for null, non-file or malformed input.
        /// </summary>
        [CanBeNull]
        public static string ConvertFileUrlToDirectory([CanBeNull] string fileUrl)
        {
            var fileName = ConvertFileUrlToFileName(fileUrl);
            return fileName == null ? null : Path.GetDirectoryName(fileName);
        }
    }
}
