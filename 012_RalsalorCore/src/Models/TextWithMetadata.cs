/*
 * Pairs a text with its list of metadata entries. The single-argument constructor supplies a new
 * empty list, so Metadata is not null when that form is used.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Core.Models
{
    public class TextWithMetadata
    {
        public TextWithMetadata(string text) : this(text, new List<ITextMetadata>())
        {
            Text = text;
        }

        public TextWithMetadata(string text, IList<ITextMetadata> metadata)
        {
            Text = text;
            Metadata = metadata;
        }
        
        public string Text { get; }
        public IList<ITextMetadata> Metadata { get; }
    }
}
