using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Text component settings; font size is in millimetres while the Char values below are derived
    /// sizes.
    /// </summary>
    public interface ITextBoxSettings : IComponentDataSourceSettings
    {
        /// <summary>
        /// Font size x-dimesion in mm
        /// </summary>
        decimal FontSize { get; set; }

        FontWidth FontWidth { get; set; }

        Spacing Spacing { get; set; }

        MarginMode MarginMode { get; set; }

        Bold Bold { get; set; }

        Italic Italic { get; set; }

        Underline Underline { get; set; }

        string FontFamily { get; set; }

        /// <summary>
        /// Computed read-only metrics derived from font size and style.
        /// </summary>
        int CharHeight { get; }
        int CharWidth { get; }
        int SymbolWidth { get; }
        int CharSpacing { get; }

        /// <summary>
        /// Kopiuje ustawienia do innego obiektu
        /// </summary>
        /// <param name="target">Obiekt docelowy</param>
        void CopySettingsTo(ITextBoxSettings target);
    }
}
