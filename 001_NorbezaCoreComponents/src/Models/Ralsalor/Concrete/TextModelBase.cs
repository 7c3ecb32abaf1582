/*
 * Splits a string into runs, giving each metadata range its own alignment and filling the gaps
 * with Baseline runs. The constructor builds InlineContent once, through the abstract factory
 * methods. Those methods run during base construction, before a subclass constructor body runs, so
 * overrides must not depend on state that constructor sets. InlineContent also has a public
 * setter, so JoinedValue reflects whatever list is currently assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    /// <summary>
    /// Text model, stanowi charakterystyke tekstu
    /// </summary>
    public abstract class TextModelBase<TList,TItem> : ITextModelBase<TList, TItem> where TList : IList<TItem> where TItem : ITextBoxRunModel
    {
        /// <summary>
        /// Subclass hooks: one builds a run for a metadata range, one builds a Baseline run for
        /// text that no range covers, and one wraps the collected runs in the subclass's list type.
        /// </summary>
        protected abstract TItem CreateMetadataItem(ITextMetadata metadata, string itemText);
        protected abstract TItem CreateBaseLineItem(string text);
        protected abstract TList CreateInlineContent(List<TItem> items);

        /// <summary>
        /// Konstruktor obiektu tesktowego
        /// </summary>
        /// <param name="text">Wartość tekstowa</param>
        protected TextModelBase(string text) : this(text, new List<ITextMetadata>()) { }

        /// <summary>
        /// Obiekt tekstowy z określonymi metadatami 
        /// </summary>
        /// <param name="text">Wartość tekstowa</param>
        /// <param name="textMetadata">Zestaw metadanych</param>
        protected TextModelBase(string text, IList<ITextMetadata> textMetadata)
        {
            InitializeInlines(text,textMetadata);
        }

        private void InitializeInlines(string text, IList<ITextMetadata> textMetadata)
        {
            // With no metadata, the whole text, even an empty one, becomes a single Baseline run.
            // textMetadata must not be null, because Any() would throw.
            if (!textMetadata.Any())
            {
                InlineContent = CreateInlineContent(new List<TItem> { CreateBaseLineItem(text) });
                return;
            }

            // lastOffsetIndex marks where the text emitted so far ends.
            int lastOffsetIndex = 0;
            List<TItem> contents = new List<TItem>();

            foreach (ITextMetadata metadata in textMetadata)
            {
                // Entries are used in list order. Only a gap before an entry produces a Baseline
                // run; an entry that starts at or before lastOffsetIndex adds no gap run.
                if (lastOffsetIndex < metadata.Offset)
                {
                    string baseLineValue = text.Substring(lastOffsetIndex, metadata.Offset - lastOffsetIndex);
                    contents.Add(CreateBaseLineItem(baseLineValue));
                }

                // Substring throws if Offset plus Length runs past the end of the text. For
                // example, "H2O" with a single entry at Offset 1 and Length 1 yields "H" as a
                // Baseline run, then "2" with the entry's alignment, then "O" from the tail check
                // below.
                string itemText = text.Substring(metadata.Offset, metadata.Length);
                TItem metadataRunner = CreateMetadataItem(metadata, itemText);
                contents.Add(metadataRunner);
                lastOffsetIndex = metadata.Offset + metadata.Length;
            }
            // Any text after the last entry becomes a trailing Baseline run; nothing is added when
            // the last entry ends exactly at the end of the text.
            if (lastOffsetIndex < text.Length)
            {
                string baseLineValue = text.Substring(lastOffsetIndex);
                contents.Add(CreateBaseLineItem(baseLineValue));
            }

            // A zero-length entry still contributes an empty run to this list.
            InlineContent = CreateInlineContent(contents);
        }

        /// <summary>
        /// Identyfikator wartości
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Wartość tekstowa
        /// </summary>
        public string JoinedValue => string.Join(string.Empty, InlineContent.Select(x => x.TextValue));

        /// <summary>
        /// Zawartość tekstowa
        /// </summary>
        public TList InlineContent { get; set; }

        /// <summary>
        /// Ustawione metadane
        /// </summary>
        public abstract IList<ITextMetadata> Metadata { get; }

        /// <summary>
        /// Wylistowana zawartość tekstowa wraz z ich ustawionym metadanymi
        /// </summary>
        public abstract IList<ITextBoxRunModel> GetInlineContent();
    }
}
