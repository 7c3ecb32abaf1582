/*
 * Wraps the import window's settings: a list of ten SettingsContext entries in a fixed order, a
 * list of text-box entries and a double-side flag. The Json.NET constructor reads ten named
 * entries from the settings list by position and copies both lists. Only Settings, TextBoxes and
 * DoubleSide are serialized. The named properties are marked JsonIgnore, so on deserialization
 * they are rebuilt from the Settings list by position.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Ralsalor.Core.DataImport;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    /// <summary>
    /// Стандартный хэлпер для работы с параметрами окна ввода данных
    /// </summary>
    public class GridReliantSettingsContext : IGridReliantSettingsContext, IMarkerSettingsContextBase
    {
        /// <summary>
        /// Each field holds the entry at a fixed position in the settings list, from count at 0 to
        /// orientation at 9; the validators rely on this order, for example alignment at 4 and bold
        /// at 5.
        /// </summary>
        private readonly SettingsContext _count = null;
        private readonly SettingsContext _markerLength = null;
        private readonly SettingsContext _fontFamily = null;
        private readonly SettingsContext _fontSize = null;
        private readonly SettingsContext _alignment = null;
        private readonly SettingsContext _bold = null;
        private readonly SettingsContext _italic = null;
        private readonly SettingsContext _underline = null;
        private readonly SettingsContext _cutOption = null;
        private readonly SettingsContext _orientation = null;

        /// <summary>
        /// New lists built in the constructor, so adding to or removing from the caller's lists
        /// later leaves this object's lists unchanged.
        /// </summary>
        private readonly IList<SettingsContext> _settings = null;
        private readonly IList<SettingsContext> _textBoxes = null;
        private readonly bool _doubleSide = false;

        [JsonConstructor]
        public GridReliantSettingsContext(
            IList<SettingsContext> textBoxes,
            IList<SettingsContext> settings,
            bool doubleSide)
        {
            _doubleSide = doubleSide;

            // Needs at least ten entries in settings; an index past the end throws. Entries beyond
            // the tenth are not given named properties but are kept in Settings.
            _count = settings[0];
            _markerLength = settings[1];
            _fontFamily = settings[2];
            _fontSize = settings[3];
            _alignment = settings[4];
            _bold = settings[5];
            _italic = settings[6];
            _underline = settings[7];
            _cutOption = settings[8];
            _orientation = settings[9];

            // Copied after the named entries are read, so Settings and the named properties hold
            // the same entries in the same order.
            _settings = new List<SettingsContext>(settings);
            _textBoxes = new List<SettingsContext>(textBoxes);
        }

        /// <inheritdoc cref="IMarkerSettingsContextBase.Count" />
        [JsonIgnore]
        public SettingsContext Count => _count;

        /// <inheritdoc cref="IMarkerSettingsContextBase.MarkerLength" />
        [JsonIgnore] 
        public SettingsContext MarkerLength => _markerLength;
        
        /// <inheritdoc cref="IMarkerSettingsContextBase.FontFamily" />
        [JsonIgnore]
        public SettingsContext FontFamily => _fontFamily;

        /// <inheritdoc cref="IMarkerSettingsContextBase.FontSize" />
        [JsonIgnore]
        public SettingsContext FontSize => _fontSize;

        /// <inheritdoc cref="IMarkerSettingsContextBase.Alignment" />
        [JsonIgnore]
        public SettingsContext Alignment => _alignment;

        /// <inheritdoc cref="IMarkerSettingsContextBase.Bold" />
        [JsonIgnore]
        public SettingsContext Bold => _bold;

        /// <inheritdoc cref="IMarkerSettingsContextBase.Italic" />
        [JsonIgnore]
        public SettingsContext Italic => _italic;

        /// <inheritdoc cref="IMarkerSettingsContextBase.Underline" />
        [JsonIgnore]
        public SettingsContext Underline => _underline;

        /// <inheritdoc cref="IMarkerSettingsContextBase.CutOption" />
        [JsonIgnore]
        public SettingsContext CutOption => _cutOption;

        /// <inheritdoc cref="IMarkerSettingsContextBase.Orientation" />
        [JsonIgnore]
        public SettingsContext Orientation => _orientation;
        
        /// <inheritdoc cref="IMarkerSettingsContextBase.Settings" />
        public IList<SettingsContext> Settings => _settings;

        /// <inheritdoc cref="IMarkerSettingsContextBase.TextBoxes" />
        public IList<SettingsContext> TextBoxes => _textBoxes;

        /// <inheritdoc cref="IMarkerSettingsContextBase.DoubleSide" />
        public bool DoubleSide => _doubleSide;
    }
}
