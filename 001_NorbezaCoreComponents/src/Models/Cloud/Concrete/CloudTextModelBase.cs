/*
 * Turns a string plus formatting metadata into an ordered list of text runs. The constructor calls
 * InitializeInlines, which emits a baseline run for each unformatted gap, a metadata run for each
 * formatted span and a trailing baseline run. It then hands the items to the subclass to build
 * InlineContent. Subclasses choose the run and list types through the three factory methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public abstract class CloudTextModelBase<TList, TItem> : ICloudTextModelBase<TList, TItem>, ICloudTextModelBase
        where TList : IList<TItem>
        where TItem : ICloudTextBoxRunModel
    {
        protected abstract TItem CreateMetadataItem(ICloudTextMetadata metadata, string itemText);

        protected abstract TItem CreateBaseLineItem(string text);

        protected abstract TList CreateInlineContent(List<TItem> items);

        public abstract IList<ICloudTextMetadata> Metadata { get; }

        public abstract IList<ICloudTextBoxRunModel> GetInlineContent();

        protected CloudTextModelBase(string text) : this(text, new List<ICloudTextMetadata>()){}

        protected CloudTextModelBase(string text, IList<ICloudTextMetadata> textMetadata)
        {
            InitializeInlines(text, textMetadata);
        }

        /// <summary>
        /// Example: "H2O" with one entry at Offset 1, Length 1 gives runs "H" (baseline), "2" (from
        /// the entry) and "O" (trailing baseline). With no metadata, the whole text becomes one
        /// baseline run, even when it is empty.
        /// </summary>
        private void InitializeInlines(string text, IList<ICloudTextMetadata> textMetadata)
        {
            if (!textMetadata.Any())
            {
                InlineContent = CreateInlineContent(new List<TItem> { CreateBaseLineItem(text) });
                return;
            }

            int currentIndex = 0;
            var items = new List<TItem>();
            foreach (var metadata in textMetadata)
            {
                // Entries are taken in list order, not sorted by Offset. An entry starting at or
                // before currentIndex adds no gap run.
                if (currentIndex < metadata.Offset)
                {
                    var textLength = metadata.Offset - currentIndex;
                    var baselineText = text.Substring(currentIndex, textLength);
                    items.Add(CreateBaseLineItem(baselineText));
                }

                // Substring throws ArgumentOutOfRangeException when Offset plus Length passes the
                // end of the text.
                var itemText = text.Substring(metadata.Offset, metadata.Length);
                var item = CreateMetadataItem(metadata, itemText);
                items.Add(item);
                currentIndex = metadata.Offset + metadata.Length; 
            }
            
            if (currentIndex < text.Length)
            {
                var trailingText = text.Substring(currentIndex);
                items.Add(CreateBaseLineItem(trailingText));
            }
            
            InlineContent = CreateInlineContent(items);
        }

        public Guid Id { get; set; }
        
        /// <summary>
        /// Concatenates run texts, which reproduces the original text when the metadata is ordered
        /// and non-overlapping.
        /// </summary>
        public string JoinedValue => string.Join(string.Empty, InlineContent.Select(x => x.TextValue));

        public TList InlineContent { get; set; }
    }
}
