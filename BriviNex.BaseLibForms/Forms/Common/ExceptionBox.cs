using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Forms.Common
{
    /// <summary>
    /// Shows an exception to the user in a modal message box.
    /// </summary>
    public static class ExceptionBox
    {
        /// <summary>
        /// Shows the exception's message, the entries of its <see cref="Exception.Data"/>, and the messages of its
        /// inner exceptions.
        /// </summary>
        public static DialogResult Show([NotNull] Exception exception)
        {
            return MessageBox.Show(GetText(exception), exception.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The text shown for the exception.
        /// </summary>
        [NotNull]
        public static string GetText([NotNull] Exception exception)
        {
            var text = new StringBuilder(exception.Message);
            foreach (DictionaryEntry entry in exception.Data)
                text.AppendLine().Append(entry.Key).Append(entry.Value == null ? "" : ": " + entry.Value);
            for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
                text.AppendLine().Append(inner.Message);
            return text.ToString();
        }
    }
}
