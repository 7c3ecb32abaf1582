/*
 * Converts component settings into cloud component settings, the counterpart of the
 * cloud-to-component mapper.
 */
namespace Norbeza.Core.Components.Services.Abstract
{
    using Norbeza.Core.Components.Models.Cloud.Abstract;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    public interface IRalsalorToCloudSettingsMapper
    {
        ICloudComponentSettings Map(IComponentSettings settings);
    }
}
