/*
 * Concrete text model whose runs are CloudTextBoxRunModel items held in a List. The base
 * constructor splits the text into runs through the factory overrides here, and Metadata keeps the
 * entries that split was based on.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Cloud.Abstract;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudTextModel : CloudTextModelBase<List<ICloudTextBoxRunModel>, ICloudTextBoxRunModel>
    {
        /// <summary>
        /// The base splits using its own empty list, and a separate empty list is stored here, so
        /// the text ends up as a single baseline run.
        /// </summary>
        public CloudTextModel(string text) : base(text)
        {
            Metadata = new List<ICloudTextMetadata>();
        }

        public CloudTextModel(string text, IList<ICloudTextMetadata> textMetadata) : base(text, textMetadata)
        {
            Metadata = textMetadata;
        }

        /// <summary>
        /// This and the other factory overrides run from the base constructor, before this class's
        /// constructor bodies. Metadata is still null while they execute, so they must not read it.
        /// </summary>
        protected override ICloudTextBoxRunModel CreateMetadataItem(ICloudTextMetadata metadata, string itemText)
        {
            return new CloudTextBoxRunModel
            {
                BaselineAlignment = metadata.Alignment,
                TextValue = itemText
            };
        }

        protected override ICloudTextBoxRunModel CreateBaseLineItem(string text)
        {
            return new CloudTextBoxRunModel
            {
                BaselineAlignment = BaselineAlignment.Baseline,
                TextValue = text
            };
        }

        /// <summary>
        /// Copies the built items into a new list, which becomes InlineContent.
        /// </summary>
        protected override List<ICloudTextBoxRunModel> CreateInlineContent(List<ICloudTextBoxRunModel> items)
        {
            return new List<ICloudTextBoxRunModel>(items);
        }

        public override IList<ICloudTextMetadata> Metadata { get; }

        /// <summary>
        /// Returns the stored list itself, so changes made through the result also change
        /// InlineContent.
        /// </summary>
        public override IList<ICloudTextBoxRunModel> GetInlineContent()
        {
            return InlineContent;
        }
    }
}
