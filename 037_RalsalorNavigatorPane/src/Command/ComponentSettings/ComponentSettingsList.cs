using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// The component settings of one marker, taken when the list is made, together with the
    /// marker they belong to. The settings are the marker's live objects, so changing them
    /// changes the marker.
    /// </summary>
    public class ComponentSettingsList : List<IComponentSettings>
    {
        public ComponentSettingsList(IMarkerViewModel markerViewModel)
            : base(markerViewModel.GetComponentsSettings())
        {
            MarkerViewModel = markerViewModel;
        }

        public IMarkerViewModel MarkerViewModel { get; }
    }
}
