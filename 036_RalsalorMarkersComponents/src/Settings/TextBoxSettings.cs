/*
 * Holds text box layout and font settings on top of the grid component settings, and derives pixel
 * metrics (character height, width and spacing) from font size, width mode and spacing. A new
 * instance starts with a text data source and a minimal valid version of 2.17. Clone creates a
 * copy with the same Id and fills it through CopySettingsTo, which also clones the data source.
 */
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System;
using System.Collections.Generic;

namespace Ralsalor.Markers.Components.Settings
{
    public class TextBoxSettings : GridComponentSettings, ITextBoxSettings
    {
        private readonly Version _minimalValidVersion;

        public override Version MinimalValidVersion { get { return _minimalValidVersion; } }

        /// <summary>
        /// CharSpacing looks spacing up here, so a Spacing value without an entry throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<Spacing, int> _charSpacings = new Dictionary<Spacing, int>
        {
            { Spacing.None, 0 },
            { Spacing.Narrow, 6 },
            { Spacing.Wide, 12 }
        };

        private const int CharSymbolAspect = 12;
        private const int DefaultFontWidthAspect = 6;

        public TextBoxSettings()
        {
            _minimalValidVersion = new Version(2, 17);
            DataSource = new ComponentTextDataSource();
        }

        [JsonIgnore]
        public override Type ViewModelType
        {
            get
            {
                return typeof(ITextBoxComponentViewModel);
            }
        }

        public decimal FontSize { get; set; }

        public FontWidth FontWidth { get; set; }

        public Spacing Spacing { get; set; }

        public MarginMode MarginMode { get; set; }

        public string FontFamily { get; set; }

        [JsonIgnore]
        public int CharHeight { get { return (int)Math.Round(FontSize * CharSymbolAspect); } }

        /// <summary>
        /// Default font width uses half the symbol aspect, e.g. FontSize 1.5 gives 9 for Default
        /// and 18 for any other width.
        /// </summary>
        [JsonIgnore]
        public int CharWidth { get { return (int)Math.Round(FontSize * (FontWidth == FontWidth.Default ? DefaultFontWidthAspect : CharSymbolAspect)); } }

        [JsonIgnore]
        public int SymbolWidth
        {
            get
            {
                return (int)Math.Round(FontSize * CharSymbolAspect);
            }
        }

        [JsonIgnore]
        public int CharSpacing
        {
            get
            {
                return _charSpacings[Spacing];
            }
        }

        public Bold Bold { get; set; }

        public Italic Italic { get; set; }

        public Underline Underline { get; set; }

        public override object Clone()
        {
            var clone = new TextBoxSettings { Id = Id };
            CopySettingsTo(clone);
            return clone;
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
            ((IComponentDataSourceSettings)target).DataSource = (IComponentDataSource)((ICloneable)DataSource)?.Clone();
        }
        private IComponentDataSource _dataSource;

        public IComponentDataSource DataSource { get => _dataSource; set => _dataSource = value; }
    }
}
