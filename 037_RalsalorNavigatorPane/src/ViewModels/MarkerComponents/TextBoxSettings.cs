/*
 * Serializable settings for a text marker component, holding font, spacing, style and data-source
 * values. Pixel sizes are derived from FontSize and a base symbol height of 12 and are marked
 * JsonIgnore, so they are recomputed rather than stored. Clone makes a new instance with the same
 * Id and fills it through CopySettingsTo. CopySettingsTo copies the base grid settings, then each
 * text field, and gives the target its own clone of the data source.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class TextBoxSettings : GridComponentSettings, ITextBoxSettings
    {
        /// <summary>
        /// Reported through MinimalValidVersion as 2.17.
        /// </summary>
        private readonly Version _minimalValidVersion = new Version(2, 17);

        public override Version MinimalValidVersion => _minimalValidVersion;

        [JsonIgnore]
        public override Type ViewModelType => typeof(ITextBoxComponentViewModel);

        private const int SymbolHeight = 12;
        private const int CharSymbolWidth = 6;

        public TextBoxSettings()
        {
            // New settings start with a text data source; CopySettingsTo replaces it on the
            // target.
            DataSource = new ComponentTextDataSource();
        }

        private decimal _fontSize;

        private FontWidth _fontWidth;
        private Spacing _spacing;
        private MarginMode _marginMode;
        private string _fontFamily;
        private Bold _bold;
        private Italic _italic;
        private Underline _underline;
        private IComponentDataSource _dataSource;

        /// <summary>
        /// Maps each Spacing to a pixel gap: None 0, Narrow 6, Wide 12. These gaps are not scaled
        /// by FontSize.
        /// </summary>
        private readonly IDictionary<Spacing, int> _spacingDictionary = new Dictionary<Spacing, int>
        {
            {Core.MarkerComponents.Spacing.None, 0},
            {Core.MarkerComponents.Spacing.Narrow, 6},
            {Core.MarkerComponents.Spacing.Wide, SymbolHeight}
        };

        public decimal FontSize
        {
            get => _fontSize;
            set => _fontSize = value;
        }

        public FontWidth FontWidth
        {
            get => _fontWidth;
            set => _fontWidth = value;
        }

        public Spacing Spacing
        {
            get => _spacing;
            set => _spacing = value;
        }

        public MarginMode MarginMode
        {
            get => _marginMode;
            set => _marginMode = value;
        }

        public string FontFamily
        {
            get => _fontFamily;
            set => _fontFamily = value;
        }

        [JsonIgnore]
        public int CharHeight => (int) Math.Round(FontSize * SymbolHeight);

        /// <summary>
        /// Dense uses 6 per font unit, others 12: FontSize 2 gives 12 dense or 24 otherwise.
        /// Math.Round on decimal rounds halves to even, so 0.75 × 6 = 4.5 gives 4.
        /// </summary>
        [JsonIgnore]
        public int CharWidth => (int) Math.Round(FontSize * (FontWidth == FontWidth.Dense ? CharSymbolWidth : SymbolHeight));

        /// <summary>
        /// Always equals CharHeight whatever FontWidth is; TextBoxCharViewModel halves it for dense
        /// text through FontScaleX 0.5.
        /// </summary>
        [JsonIgnore]
        public int SymbolWidth => (int) Math.Round(FontSize * SymbolHeight);

        /// <summary>
        /// The indexer throws KeyNotFoundException for a Spacing value outside the three keys.
        /// </summary>
        [JsonIgnore]
        public int CharSpacing => _spacingDictionary[Spacing];

        public Bold Bold
        {
            get => _bold;
            set => _bold = value;
        }

        public Italic Italic
        {
            get => _italic;
            set => _italic = value;
        }

        public Underline Underline
        {
            get => _underline;
            set => _underline = value;
        }

        public override object Clone()
        {
            // Clone keeps the Id and copies everything else through CopySettingsTo.
            var settings = new TextBoxSettings {Id = Id};
            CopySettingsTo(settings);
            return settings;
        }

        public void CopySettingsTo(ITextBoxSettings target)
        {
            // Base grid settings are copied before the text-specific fields.
            base.CopySettingsTo(target);

            target.FontSize = FontSize;
            target.FontWidth = FontWidth;
            target.Spacing = Spacing;
            target.MarginMode = MarginMode;
            target.FontFamily = FontFamily;
            target.Bold = Bold;
            target.Italic = Italic;
            target.Underline = Underline;

            // The data source is cloned rather than shared, so editing the copy leaves the
            // original intact. A null source stays null; a non-null source that is not ICloneable
            // makes the cast throw.
            target.DataSource = (IComponentDataSource) ((ICloneable) DataSource)?.Clone();
        }

        public IComponentDataSource DataSource
        {
            get => _dataSource;
            set => _dataSource = value;
        }
    }
}
