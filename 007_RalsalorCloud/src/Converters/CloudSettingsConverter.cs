/*
 * Converts component settings between the local and cloud models, one item at a time through
 * injected mappers, and to or from a serialized template string. In the cloud-to-local direction,
 * image bytes are first copied onto each CloudImageSettings from a lookup keyed by image id, and
 * then every item is mapped.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Services.Abstract;
using Norbeza.Infrastructure.Serializers;

namespace Ralsalor.Cloud.Converters
{
    public class CloudSettingsConverter : ICloudSettingsConverter
    {
        private readonly ISerializer _serializer;
        private readonly IRalsalorToCloudSettingsMapper _ralsalorToCloudMapper;
        private readonly ICloudToRalsalorSettingsMapper _cloudToRalsalorMapper;

        public CloudSettingsConverter(ISerializer serializer, IRalsalorToCloudSettingsMapper ralsalorToCloudMapper, ICloudToRalsalorSettingsMapper cloudToRalsalorMapper)
        {
            _serializer = serializer;
            _ralsalorToCloudMapper = ralsalorToCloudMapper;
            _cloudToRalsalorMapper = cloudToRalsalorMapper;
        }

        public IList<ICloudComponentSettings> ConvertToCloud(IList<IComponentSettings> settings)
        {
            var list = new List<ICloudComponentSettings>();
            // The output keeps the input order, with one mapped item per setting.
            foreach (var setting in settings)
            {
                list.Add(_ralsalorToCloudMapper.Map(setting));
            }
            return list;
        }

        public IList<ICloudComponentSettings> ConvertToCloud(string template)
        {
            // The template must deserialize to a list of IComponentSettings, which then goes
            // through the same per-item mapping.
            var settings = _serializer.Deserialize<IList<IComponentSettings>>(template);
            return ConvertToCloud(settings);
        }

        public IList<IComponentSettings> ConvertToRalsalor(IList<ICloudComponentSettings> settings, IDictionary<string, byte[]> images)
        {
            // This writes into the caller's CloudImageSettings objects before mapping. An ImageId
            // missing from images makes the dictionary indexer throw KeyNotFoundException.
            var imageSettings = settings.OfType<CloudImageSettings>();
            foreach (var imageSetting in imageSettings)
            {
                imageSetting.ImageData = images[imageSetting.ImageId];
            }
            var list = new List<IComponentSettings>();
            foreach (var cloudComponentSettings in settings)
            {
                list.Add(_cloudToRalsalorMapper.Map(cloudComponentSettings));
            }
            return list;
        }

        public string ConvertToRalsalorTemplate(IList<ICloudComponentSettings> settings, IList<ICloudImage> images)
        {
            // ToDictionary throws if two images share an Id. The resulting map feeds the ImageData
            // lookup in ConvertToRalsalor.
            var conentSettings = ConvertToRalsalor(settings, images.ToDictionary(key => key.Id, value => value.ImageData));
            return _serializer.Serialize(conentSettings);
        }
    }
}
