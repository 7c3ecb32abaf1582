/*
 * Builds the serialized component template for ordinary media, meaning media that are not
 * forced-layout, PPT or multi-segment. It loads the stored default template for the media
 * dimension and the device id from MaskPrinterId, then deserializes it. If the template already
 * has more grid components than the requested grid needs, the stored text is returned untouched.
 * Otherwise it adjusts the grid through the base helpers, fills in missing front cells (and back
 * cells for double-sided Mk10Dh), forces cutting on continuous media, applies the auto-size font
 * flag and serializes the result.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders
{
    public class CommonMediaTemplateBuilder : MediaTemplateBuilderBase, ITemplateBuilder
    {
        private readonly ISerializer _serializer;
        private readonly IMediaTemplateRepository mediaTemplateRepository;

        public CommonMediaTemplateBuilder(IMediaTemplateRepository mediaTemplateRepository, ISerializer serializer)
        {
            this.mediaTemplateRepository = mediaTemplateRepository;
            this._serializer = serializer;
        }

        public bool IsSupported(IMedia media)
        {
            if (media.MediaDimension is IForcedLayoutMediaDimension)
            {
                return false;
            }

            if (media.MediaDimension is IPptMediaDimension)
            {
                return false;
            }

            if (media.MediaDimension is ISegmentedMediaDimension segmentedMediaDimension)
            {
                // A null Segments list makes this comparison false, so such media stay supported;
                // only two or more segments exclude the media.
                if (segmentedMediaDimension.Segments?.Count > 1)
                {
                    return false;
                }
            }

            return true;
        }

        public string BuildTemplate(IMedia media, int deviceId, LayoutGridModel gridLayout, bool autoSizeFont)
        {
            var deviceIdSelected = MaskPrinterId(deviceId, gridLayout.IsDoubleSide);

            var mediaTemplate = mediaTemplateRepository.GetDefaultTemplate(media.MediaDimension.Id, deviceIdSelected);
            var template = _serializer.Deserialize<IList<Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings>>(mediaTemplate.Template);

            // On this early return none of the later steps run, so neither the continuous-media
            // cut nor the auto-size font setting is applied to the stored template.
            if (HasMinimalComponentSet(template, gridLayout.Rows, gridLayout.Columns, gridLayout.BackRows, gridLayout.BackColumns))
            {
                return mediaTemplate.Template;
            }

            RecalculateGrid(template, gridLayout.Rows, gridLayout.Columns, gridLayout.BackRows, gridLayout.BackColumns);
            var frontgridSettings = template.Front().ToList();
            template.AddRange(GenerateMissingSettings(frontgridSettings, gridLayout.Rows, gridLayout.Columns));

            // The check uses the unmasked deviceId, so back cells are generated only for
            // double-sided Mk10Dh layouts.
            if (gridLayout.IsDoubleSide && deviceId == PrintersCodes.Mk10Dh)
            {
                var backgridSettings = template.Back().ToList();
                template.AddRange(GenerateMissingSettings(backgridSettings, gridLayout.BackRows, gridLayout.BackColumns));
            }

            if (media.MediaDimension.MediaType.IsContinous)
            {
                // Single throws unless the template holds exactly one frame, so continuous media
                // need a template with one frame.
                var frame = template.OfType<Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings>().Single();
                frame.CutOption = Norbeza.Core.Components.Enums.CutOption.Cut;
            }

            UpdateAutoSizeFont(autoSizeFont, template);

            return _serializer.Serialize(template);
        }

        private static bool HasMinimalComponentSet(
            IList<Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings> template,
            int x, int y, int a, int b)
        {
            var componentsCount = template.OfType<Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings>().Count();

            // With a double-side frame, front and back cells are counted together: a 2x3 front and
            // a 1x2 back need more than 8 grid components, otherwise more than x*y. An exactly
            // equal count is treated as not enough.
            if (template.OfType<Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings>().Any())
            {
                return componentsCount > x*y + a*b;
            }
            else
            {
                return componentsCount > x * y;
            }
        }
    }
}
