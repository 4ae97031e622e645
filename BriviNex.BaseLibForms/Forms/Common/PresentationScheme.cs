using System.Drawing;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Forms.Common
{
    /// <summary>
    /// The text styles with which contents present labels, identifiers (code) and data.
    /// </summary>
    public class PresentationScheme
    {
        /// <summary>Gets the default scheme.</summary>
        [NotNull]
        public static PresentationScheme Default { get; } = new PresentationScheme
        {
            LabelStyle = new TextStyle(true, false, SystemColors.ControlText),
            CodeStyle = new TextStyle(false, true, Color.DarkBlue),
            DataStyle = new TextStyle(false, false, SystemColors.ControlText),
        };

        /// <summary>Gets or sets the style of labels.</summary>
        public TextStyle LabelStyle { get; set; }

        /// <summary>Gets or sets the style of identifiers.</summary>
        public TextStyle CodeStyle { get; set; }

        /// <summary>Gets or sets the style of data values.</summary>
        public TextStyle DataStyle { get; set; }
    }
}
