/*
 * Settings for a disabled grid component. It adds no fields, so Clone keeps the Id and copies only
 * what the inherited copy method carries.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Newtonsoft.Json;
using System;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class DisabledSettings : GridComponentSettings, IDisabledSettings
    {
        [JsonIgnore]
        public override Type ViewModelType => typeof(IDisabledComponentViewModel);

        public override object Clone()
        {
            var clone = new DisabledSettings
            {
                Id = Id
            };
            CopySettingsTo(clone);
            return clone;
        }
    }
}
