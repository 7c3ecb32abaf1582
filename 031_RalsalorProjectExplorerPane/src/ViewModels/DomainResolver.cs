/*
 * Picks the catalog domain used in catalog addresses: a configured domain wins, otherwise the UI
 * language read at construction maps to a domain, with a fixed fallback.
 */
using System.Collections.Generic;
using System.Threading;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    public class DomainResolver : IDomainResolver
    {
        private readonly IDefaultSettingsWrapper _defaultSettingsWrapper;
        private readonly string _uiLanguage;

        private readonly Dictionary<string, string> _languageForDomainMap = new Dictionary<string, string>
        {
            {"EN", "CATALOG.US.PROJECTS"},
            {"FR", "CATALOG.FR.PROJECTS"},
            {"DE", "CATALOG.DE.PROJECTS"},
            {"ES", "CATALOG.ES.PROJECTS"},
            {"RU", "CATALOG.RU.PROJECTS"},
            {"LT", "CATALOG.LT.PROJECTS"},
        };

        private const string DefaultDomain = @"CATALOG-EUROPE\PROJECTS";

        public DomainResolver(IDefaultSettingsWrapper defaultSettingsWrapper)
        {
            _defaultSettingsWrapper = defaultSettingsWrapper;
            // Captured once, e.g. culture de-DE gives DE; a later change of the thread's UI
            // culture is not seen.
            _uiLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant();
        }

        public string Resolve()
        {
            if (!string.IsNullOrEmpty(_defaultSettingsWrapper.Domain))
                return _defaultSettingsWrapper.Domain;

            // E.g. IT is not in the map, so DefaultDomain is returned.
            return _languageForDomainMap.ContainsKey(_uiLanguage) ? _languageForDomainMap[_uiLanguage] : DefaultDomain;
        }
    }
}
