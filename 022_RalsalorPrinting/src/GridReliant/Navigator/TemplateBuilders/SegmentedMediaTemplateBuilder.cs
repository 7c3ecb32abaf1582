/*
 * Builds a print template for media split into more than one segment. It loads the device's
 * default template, recalculates its grid, adds the missing front cells and applies the font
 * option through the shared base class steps, then serializes the result.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders
{
    /// <summary>
    /// Default template resizer for vertical segmented media
    /// </summary>
    public class SegmentedMediaTemplateBuilder : MediaTemplateBuilderBase, ITemplateBuilder
    {
        private readonly ISerializer serializer;
        private readonly IMediaTemplateRepository mediaTemplateRepository;

        public SegmentedMediaTemplateBuilder(IMediaTemplateRepository mediaTemplateRepository, ISerializer serializer)
        {
            this.mediaTemplateRepository = mediaTemplateRepository;
            this.serializer = serializer;
        }

        public bool IsSupported(IMedia media)
        {
            // These dimension types are rejected first, even if they also have more than one
            // segment.
            if (media.MediaDimension is IPflMediaDimension || media.MediaDimension is IPptMediaDimension || media.MediaDimension is IPpqMediaDimension)
            {
                return false;
            }

            if (media.MediaDimension is ISegmentedMediaDimension segmentedMediaDimension)
            {
                // A null Segments list compares as false, so such media is not supported, and a
                // single segment is rejected too.
                if (segmentedMediaDimension.Segments?.Count > 1)
                {
                    return true;
                }
            }

            return false;
        }

        public string BuildTemplate(IMedia media, int deviceId, LayoutGridModel gridLayout, bool autoSizeFont)
        {
            var mediaTemplate = mediaTemplateRepository.GetDefaultTemplate(media.MediaDimension.Id, deviceId);

            var settings = serializer.Deserialize<IList<IComponentSettings>>(mediaTemplate.Template);
            // The back rows and columns are passed here along with the front ones.
            RecalculateGrid(settings, gridLayout.Rows, gridLayout.Columns, gridLayout.BackRows, gridLayout.BackColumns);

            var frontGridSettings = settings.Front().ToList();

            var frontSettings = GenerateMissingSettings(frontGridSettings, gridLayout.Rows, gridLayout.Columns);
            settings.AddRange(frontSettings);

            // The base class receives the whole list, including the newly added cells, when
            // applying autoSizeFont.
            UpdateAutoSizeFont(autoSizeFont, settings);

            return serializer.Serialize(settings);
        }
    }
}
