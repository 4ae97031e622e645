using System.Collections.Generic;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Media
{
    /// <summary>
    /// A content that renders itself into one of several media types (such as "application/rtf").
    /// </summary>
    public abstract class ContentObject
    {
        /// <summary>Gets the media types this content can provide.</summary>
        [NotNull]
        public abstract ISet<string> MediaTypes { get; }

        /// <summary>Gets the content rendered as the given media type, or null when it is not provided.</summary>
        /// <param name="mediaType">Type of the media.</param>
        /// <param name="rendering">Provider-specific information on how to render it.</param>
        [CanBeNull]
        public abstract object GetMedia([NotNull] string mediaType, [CanBeNull] object rendering);
    }

    /// <summary>
    /// A <see cref="ContentObject"/> over a piece of data.
    /// </summary>
    /// <typeparam name="TData">Type of the data.</typeparam>
    public abstract class ContentObject<TData> : ContentObject
    {
        /// <summary>
        /// Initializes a new instance over the data.
        /// </summary>
        protected ContentObject(TData data)
        {
            Data = data;
        }

        /// <summary>Gets the data.</summary>
        public TData Data { get; }
    }
}
