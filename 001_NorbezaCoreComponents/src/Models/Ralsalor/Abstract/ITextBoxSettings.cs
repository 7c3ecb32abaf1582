/*
 * Declares text box formatting on top of data source settings: settable font properties, read-only
 * character metrics, and copying settings onto another instance.
 */
namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    using Norbeza.Core.Components.Enums;

    public interface ITextBoxSettings : IComponentDataSourceSettings
    {
        decimal FontSize { get; set; }

        FontWidth FontWidth { get; set; }

        Spacing Spacing { get; set; }

        MarginMode MarginMode { get; set; }

        Bold Bold { get; set; }

        Italic Italic { get; set; }

        Underline Underline { get; set; }

        string FontFamily { get; set; }

        int CharHeight { get; }

        int CharWidth { get; }

        int SymbolWidth { get; }

        int CharSpacing { get; }

        /// <summary>
        /// Writes into an existing target instead of returning a new object.
        /// </summary>
        void CopySettingsTo(ITextBoxSettings target);
    }
}
