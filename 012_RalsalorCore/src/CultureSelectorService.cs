namespace Ralsalor.Core
{
    using System.Globalization;
    using Ralsalor.Core.Wrappers;

    /// <summary>
    /// The program runs in the language the user picked (LanguageCode in the settings); until one
    /// is picked, in the culture the program was installed with.
    /// </summary>
    public class CultureSelectorService : ICultureSelectorService
    {
        public CultureSelectorService(CultureInfo installedCulture, IDefaultSettingsWrapper defaultSettingsWrapper)
        {
            ProgramCulture = string.IsNullOrEmpty(defaultSettingsWrapper.LanguageCode)
                ? installedCulture
                : new CultureInfo(defaultSettingsWrapper.LanguageCode);
        }

        /// <summary>
        /// Used once the start has set the thread's UI culture, which then stands for the installed
        /// culture.
        /// </summary>
        public CultureSelectorService(IDefaultSettingsWrapper defaultSettingsWrapper)
            : this(CultureInfo.CurrentUICulture, defaultSettingsWrapper)
        {
        }

        public CultureInfo ProgramCulture { get; }
    }
}
