using System.Drawing;

namespace BriviNex.BaseLib.Forms.Common
{
    /// <summary>
    /// The look of a run of text: weight, font family kind and colour.
    /// </summary>
    public class TextStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextStyle"/> class.
        /// </summary>
        public TextStyle(bool bold, bool monospace, Color color)
        {
            Bold = bold;
            Monospace = monospace;
            Color = color;
        }

        /// <summary>Gets whether the text is bold.</summary>
        public bool Bold { get; }

        /// <summary>Gets whether the text uses a fixed-width font.</summary>
        public bool Monospace { get; }

        /// <summary>Gets the colour of the text.</summary>
        public Color Color { get; }
    }
}
