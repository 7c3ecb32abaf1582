/*
 * Settings for a disabled grid component. It adds no fields, so Clone copies the Id and then only
 * the grid placement fields through the base CopySettingsTo.
 */
using System;
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Markers.Components.Settings
{
    public class DisabledSettings : GridComponentSettings, IDisabledSettings
    {
        [JsonIgnore]
        public override Type ViewModelType
        {
            get { return typeof (IDisabledComponentViewModel); }
        }

        public override object Clone()
        {
            DisabledSettings settings = new DisabledSettings
            {
                Id = Id
            };
            CopySettingsTo(settings);
            return settings;
        }
    }
}
