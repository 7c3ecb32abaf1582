// Stand-in for Telerik UI for WPF (Telerik.Windows.Documents.Flow), written from the project's
// callers (the Winsign RTF parsers of parts 002, 003 and 022): a flow document of sections,
// paragraphs and runs with the character and paragraph properties those parsers read.
using System.Collections.ObjectModel;
using System.Windows;
using Telerik.Windows.Documents.Flow.Model.Styles;

namespace Telerik.Windows.Documents.Flow.Model
{
    /// <summary>
    /// A document: its sections in reading order.
    /// </summary>
    public class RadFlowDocument
    {
        public Collection<Section> Sections { get; } = new Collection<Section>();
    }

    public abstract class BlockBase
    {
    }

    public class Section
    {
        public Collection<BlockBase> Blocks { get; } = new Collection<BlockBase>();
    }

    public class Paragraph : BlockBase
    {
        public Collection<InlineBase> Inlines { get; } = new Collection<InlineBase>();

        public Alignment TextAlignment { get; set; } = Alignment.Left;
    }

    public abstract class InlineBase
    {
    }

    /// <summary>
    /// A piece of text with one character formatting. Bold, italic and the font are kept as plain
    /// values, so the WPF font types are touched only when a caller asks for them.
    /// </summary>
    public class Run : InlineBase
    {
        private bool _bold;
        private bool _italic;
        private string _fontFamilyName;

        public string Text { get; set; } = string.Empty;

        public CharacterProperties Properties { get; } = new CharacterProperties();

        /// <summary>
        /// The run's own size, or the property's default when the run sets none (in DIPs).
        /// </summary>
        public double FontSize
        {
            get => Properties.FontSize.LocalValue ?? Properties.FontSize.PropertyDefinition.DefaultValue.Value;
            set => Properties.FontSize.LocalValue = value;
        }

        public FontWeight FontWeight
        {
            get => _bold ? FontWeights.Bold : FontWeights.Normal;
            set => _bold = value == FontWeights.Bold;
        }

        public FontStyle FontStyle
        {
            get => _italic ? FontStyles.Italic : FontStyles.Normal;
            set => _italic = value == FontStyles.Italic;
        }

        public Underline Underline { get; } = new Underline();

        public ThemableFontFamily FontFamily => new ThemableFontFamily(_fontFamilyName);

        internal void SetCharacterFormat(bool bold, bool italic, string fontFamilyName)
        {
            _bold = bold;
            _italic = italic;
            _fontFamilyName = fontFamilyName;
        }
    }
}

namespace Telerik.Windows.Documents.Flow.Model.Styles
{
    using Telerik.Windows.Documents.Flow.Model.Styles.Core;

    public enum Alignment
    {
        Left,
        Center,
        Right,
        Justified,
        Distributed
    }

    public enum UnderlinePattern
    {
        None,
        Single
    }

    public class Underline
    {
        public UnderlinePattern Pattern { get; set; } = UnderlinePattern.None;
    }

    /// <summary>
    /// A font family given by name; LocalValue is null when the document names no font.
    /// </summary>
    public class ThemableFontFamily
    {
        private readonly string _familyName;

        public ThemableFontFamily(string familyName)
        {
            _familyName = familyName;
        }

        public System.Windows.Media.FontFamily LocalValue =>
            _familyName == null ? null : new System.Windows.Media.FontFamily(_familyName);
    }

    public class CharacterProperties
    {
        /// <summary>
        /// RTF's default size: 12 points (\fs24), which is 16 DIPs.
        /// </summary>
        internal static readonly StylePropertyDefinition<double?> FontSizePropertyDefinition =
            new StylePropertyDefinition<double?>(12d * 96d / 72d);

        public StyleProperty<double?> FontSize { get; } = new StyleProperty<double?>(FontSizePropertyDefinition);
    }

    public class StylePropertyDefinition<T> : IStylePropertyDefinition
    {
        public StylePropertyDefinition(T defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public T DefaultValue { get; }

        public object GetDefaultValueAsObject() => DefaultValue;
    }

    public class StyleProperty<T> : IStyleProperty
    {
        public StyleProperty(StylePropertyDefinition<T> propertyDefinition)
        {
            PropertyDefinition = propertyDefinition;
        }

        public StylePropertyDefinition<T> PropertyDefinition { get; }

        IStylePropertyDefinition IStyleProperty.PropertyDefinition => PropertyDefinition;

        public T LocalValue { get; set; }
    }
}

namespace Telerik.Windows.Documents.Flow.Model.Styles.Core
{
    public interface IStylePropertyDefinition
    {
        object GetDefaultValueAsObject();
    }

    public interface IStyleProperty
    {
        IStylePropertyDefinition PropertyDefinition { get; }
    }
}
