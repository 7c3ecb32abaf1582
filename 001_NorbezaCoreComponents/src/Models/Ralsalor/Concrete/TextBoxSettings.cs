/*
 * Text box settings for a grid cell: font, spacing, styles and a data source, plus sizes derived
 * from the font size. CopySettingsTo copies the stored values after the grid fields and clones the
 * data source. The derived sizes are computed on each read and left out of JSON.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class TextBoxSettings : GridComponentSettings, ITextBoxSettings
    {
        /// <summary>
        /// Both constants scale FontSize; CharWidth uses 6 for a narrow font and 12 otherwise, and
        /// CharHeight and SymbolWidth always use 12.
        /// </summary>
        private const int HeightMultiplier = 12;
        private const int NarrowHeightMultiplier = 6;

        public decimal FontSize { get; set; }

        public FontWidth FontWidth { get; set; }

        public Spacing Spacing { get; set; }

        /// <summary>
        /// Maps each spacing setting to a character gap; a Spacing value missing from this table
        /// makes CharSpacing throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<Spacing, int> _spacing = new Dictionary<Spacing, int>
        {
            {Enums.Spacing.Narrow, 0},
            {Enums.Spacing.Standard, 6},
            {Enums.Spacing.Wide, 12},
        };

        public MarginMode MarginMode { get; set; }

        public string FontFamily { get; set; }

        /// <summary>
        /// Math.Round rounds ties to even. For example, FontSize 2.5 gives 30, while FontSize 0.375
        /// gives 4.5, which rounds to 4.
        /// </summary>
        [JsonIgnore]
        public int CharHeight => (int)System.Math.Round(FontSize * HeightMultiplier);

        /// <summary>
        /// For example, FontSize 2.5 gives 15 for a narrow font and 30 otherwise.
        /// </summary>
        [JsonIgnore]
        public int CharWidth => (int)System.Math.Round(FontSize * (FontWidth == Enums.FontWidth.Narrow ? NarrowHeightMultiplier : HeightMultiplier));

        [JsonIgnore]
        public int SymbolWidth => (int)System.Math.Round(FontSize * HeightMultiplier);

        [JsonIgnore]
        public int CharSpacing => _spacing[Spacing];

        public IComponentDataSource DataSource { get; set; } = new ComponentTextDataSource();

        public Bold Bold { get; set; }

        public Italic Italic { get; set; }

        public Underline Underline { get; set; }

        public override object Clone()
        {
            var res = new TextBoxSettings { Id = Id };
            CopySettingsTo(res);
            return res;
        }

        public void CopySettingsTo(ITextBoxSettings target)
        {
            base.CopySettingsTo(target);
            target.FontSize = FontSize;
            target.FontWidth = FontWidth;
            target.Spacing = Spacing;
            target.MarginMode = MarginMode;
            target.FontFamily = FontFamily;
            target.Bold = Bold;
            target.Italic = Italic;
            target.Underline = Underline;
            target.DataSource = (IComponentDataSource)DataSource?.Clone();
        }
    }
}
