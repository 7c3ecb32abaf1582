/*
 * Declares two-way conversion between domain and cloud component settings. The input can be a
 * settings list or a template string, and images are supplied as raw bytes by key or as cloud
 * image objects.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Cloud.Converters
{
    public interface ICloudSettingsConverter
    {
        IList<ICloudComponentSettings> ConvertToCloud(IList<IComponentSettings> settings);

        IList<ICloudComponentSettings> ConvertToCloud(string template);

        IList<IComponentSettings> ConvertToRalsalor(
            IList<ICloudComponentSettings> settings, IDictionary<string, byte[]> images);

        string ConvertToRalsalorTemplate(
            IList<ICloudComponentSettings> settings, IList<ICloudImage> images);
    }
}
