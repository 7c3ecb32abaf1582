/*
 * Extends a marker's component settings list with four lists that start empty: settings chosen for
 * modification, their source values, related settings, and values meant for those related
 * settings. The class itself fills none of them. Enumerating it as TComponentSettings filters the
 * underlying list by type.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public class ExtendedComponentSettingsList<TComponentSettings, TSettings> : ComponentSettingsList, IExtendedComponentSettingsList<TComponentSettings, TSettings>, IEnumerable<TComponentSettings>
        where TComponentSettings : class, IComponentSettings
    {
        private readonly IList<TComponentSettings> relatedSettings;
        private readonly IList<TSettings> relatedSettingsValueForModification;
        private readonly IList<TComponentSettings> settingsForModification;
        private readonly IList<TSettings> sourceSettingsValueForModification;

        public ExtendedComponentSettingsList(IMarkerViewModel markerViewModel)
            : base(markerViewModel)
        {
            // Each list is created once and exposed by reference, so additions made through the
            // properties land here. Because the fields are readonly, the lists are never replaced.
            settingsForModification = new List<TComponentSettings>();
            relatedSettings = new List<TComponentSettings>();

            sourceSettingsValueForModification = new List<TSettings>();
            relatedSettingsValueForModification = new List<TSettings>();
        }

        public IList<TComponentSettings> SettingsForModification => settingsForModification;

        public IList<TSettings> SourceSettingsValueForModification => sourceSettingsValueForModification;

        public IList<TComponentSettings> RelatedSettings => relatedSettings;

        public IList<TSettings> RelatedSettingsValueForModification => relatedSettingsValueForModification;

        /// <summary>
        /// OfType skips entries of other settings kinds instead of throwing a cast error.
        /// </summary>
        public IEnumerator<TComponentSettings> GetEnumerator() => this.OfType<TComponentSettings>().GetEnumerator();
    }
}
