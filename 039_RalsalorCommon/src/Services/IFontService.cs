namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Provides list of available fonts on PC
    /// </summary>
    public interface IFontService
    {
        string[] GetFontNames();
    }

    /// <summary>
    /// TFont is covariant. CreateSymbolFont takes no family name, while CreateFont takes one.
    /// </summary>
    public interface IFontService<out TFont> : IFontService
    {
        /// <summary>
        /// Gets current operation system symbol font
        /// </summary>
        TFont CreateSymbolFont();

        /// <summary>
        /// Gets specific operation system font
        /// </summary>
        TFont CreateFont(string familyName);
    }
}
