using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    /// <summary>
    /// Objekt pomagający ustawić określone metadata na aktualizowany tekst.
    /// Zwraca całą treść, tekst który dostaje na początek to domyślnie Baseline. Każdy index który wykracza poza dodanego metadate podmieniany jest na Baseline.
    /// Każde ustawione metadata wykonuje się na aktualnej treści tekstu dlatego iteracyjnie używamy narzuconego offsetu sumując ilość dodanych znaków.
    /// </summary>
    public class TextModel : TextModelBase<List<ITextBoxRunModel>, ITextBoxRunModel>, ITextModel
    {
        /// <summary>
        /// Construktor tex modelu
        /// </summary>
        /// <param name="text">Wartość</param>
        public TextModel(string text) : base(text)
        {
            // Only this class's own Metadata is set here. The base constructor has already built
            // InlineContent from an empty metadata list, so the text becomes a single Baseline
            // run.
            Metadata = new List<ITextMetadata>();
        }

        /// <param name="text">Wartość</param>
        /// <param name="textMetadata">Lista metadane zdefiniowanych w modelu tekstu</param>
        public TextModel(string text, IList<ITextMetadata> textMetadata) : base(text, textMetadata)
        {
            // Keeps the caller's list itself, not a copy. Changing that list later changes
            // Metadata but does not rebuild InlineContent, which was built once in the base
            // constructor.
            Metadata = textMetadata;
        }

        /// <summary>
        /// Builds the run for one metadata range, with the alignment that metadata asks for.
        /// </summary>
        protected override ITextBoxRunModel CreateMetadataItem(ITextMetadata metadata, string itemText)
        {
            return new TextBoxRunModel
            {
                BaselineAlignment = metadata.Alignment,
                TextValue = itemText
            };
        }

        /// <summary>
        /// Builds the run for text that no metadata covers. Such text is always Baseline.
        /// </summary>
        protected override ITextBoxRunModel CreateBaseLineItem(string text)
        {
            return new TextBoxRunModel
            {
                BaselineAlignment = BaselineAlignment.Baseline,
                TextValue = text
            };
        }

        /// <summary>
        /// Copies the list, so the working list built during initialization is never exposed.
        /// </summary>
        protected override List<ITextBoxRunModel> CreateInlineContent(List<ITextBoxRunModel> items)
        {
            return new List<ITextBoxRunModel>(items);
        }

        /// <summary>
        /// Wartość lub metadane ustawione na całą treść
        /// </summary>
        public override IList<ITextMetadata> Metadata { get; }

        /// <summary>
        /// Zwraca całą zawartość tekstów wraz z ich ustawionym metadanymi
        /// </summary>
        public override IList<ITextBoxRunModel> GetInlineContent()
        {
            // Returns the stored list itself, not a copy, so callers that change it change this
            // model.
            return InlineContent;
        }
    }
}
