/*
 * Converts cloud component settings into component settings, the opposite direction to the
 * component-to-cloud mapper.
 */
namespace Norbeza.Core.Components.Services.Abstract
{
    using Norbeza.Core.Components.Models.Cloud.Abstract;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;

    public interface ICloudToRalsalorSettingsMapper
    {
        IComponentSettings Map(ICloudComponentSettings cloudSettings);
    }
}
