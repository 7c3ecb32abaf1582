using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.ViewModels;
using System.Collections.Generic;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Prepared to hold modified settings of a component 
    /// </summary>
    public interface IExtendedComponentSettingsList<T, TSettings> : IEnumerable<T> where T : class, IComponentSettings
    {
        /// <summary>
        /// Marker view model that owns the settings in this list.
        /// </summary>
        IMarkerViewModel MarkerViewModel { get; }
        /// <summary>
        /// Component settings to modify
        /// </summary>
        IList<T> SettingsForModification { get; }
        /// <summary>
        /// New values for SettingsForModification, expected to line up with that list by position.
        /// </summary>
        IList<TSettings> SourceSettingsValueForModification { get; }

        /// <summary>
        /// Component settings related to <see cref="SettingsForModification"/> required to perform modification
        /// </summary>
        IList<T> RelatedSettings { get; }
        /// <summary>
        /// New values for RelatedSettings, expected to line up with that list by position.
        /// </summary>
        IList<TSettings> RelatedSettingsValueForModification { get; }
    }
}
