using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Forms.Common
{
    /// <summary>
    /// Builds a rich text (RTF) document from styled runs of text.
    /// </summary>
    public class RichTextBuilder : IDisposable
    {
        [NotNull]
        private StringBuilder _body = new StringBuilder();

        [NotNull]
        private readonly List<Color> _colors = new List<Color>();

        /// <summary>
        /// Sets the style of the text appended next.
        /// </summary>
        [NotNull]
        public RichTextBuilder SetStyle([NotNull] TextStyle style)
        {
            var colorIndex = _colors.IndexOf(style.Color);
            if (colorIndex < 0)
            {
                _colors.Add(style.Color);
                colorIndex = _colors.Count - 1;
            }
            _body.Append(style.Bold ? @"\b" : @"\b0").Append(style.Monospace ? @"\f1" : @"\f0")
                .Append(@"\cf").Append((colorIndex + 1).ToString(CultureInfo.InvariantCulture)).Append(' ');
            return this;
        }

        /// <summary>
        /// Appends text in the current style.
        /// </summary>
        [NotNull]
        public RichTextBuilder AppendText([CanBeNull] string text)
        {
            foreach (var c in text ?? "")
            {
                if (c == '\\' || c == '{' || c == '}')
                    _body.Append('\\').Append(c);
                else if (c == '\n')
                    _body.Append(@"\line ");
                else if (c > 127)
                    _body.Append(@"\u").Append(((int)(short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                else if (c != '\r')
                    _body.Append(c);
            }
            return this;
        }

        /// <summary>
        /// Appends text in the current style and ends the line.
        /// </summary>
        [NotNull]
        public RichTextBuilder AppendTextLine([CanBeNull] string text)
        {
            AppendText(text);
            _body.Append(@"\par ");
            return this;
        }

        /// <summary>
        /// Returns the RTF document.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Microsoft Sans Serif;}{\f1\fmodern Courier New;}}{\colortbl ;");
            foreach (var color in _colors)
                result.AppendFormat(CultureInfo.InvariantCulture, @"\red{0}\green{1}\blue{2};", color.R, color.G, color.B);
            return result.Append("}").Append(_body).Append("}").ToString();
        }

        /// <summary>
        /// Releases the text built so far.
        /// </summary>
        public void Dispose()
        {
            _body = new StringBuilder();
            _colors.Clear();
        }
    }
}
