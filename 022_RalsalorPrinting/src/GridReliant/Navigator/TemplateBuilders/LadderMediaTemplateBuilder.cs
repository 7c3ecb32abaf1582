/*
 * Builds the serialized component template for ladder and WM-ladder media. It loads the stored
 * default template for the media dimension and the masked device id, deserializes it and adjusts
 * the grid through the base helpers. It then adds missing front cells, plus missing back cells for
 * double-sided Mk10Dh, applies the auto-size font flag and serializes. Unlike the common builder
 * it always rebuilds: there is no early return of the stored text and no cut setting for
 * continuous media.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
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
    public class LadderMediaTemplateBuilder : MediaTemplateBuilderBase, ITemplateBuilder
    {
        private readonly ISerializer serializer;
        private readonly IMediaTemplateRepository mediaTemplateRepository;

        public LadderMediaTemplateBuilder(IMediaTemplateRepository mediaTemplateRepository, ISerializer serializer)
        {
            this.mediaTemplateRepository = mediaTemplateRepository;
            this.serializer = serializer;
        }

        public bool IsSupported(IMedia media)
        {
            return media.MediaDimension is ILadderMediaDimension || media.MediaDimension is IWmLadderMediaDimension;
        }

        public string BuildTemplate(IMedia media, int deviceId, LayoutGridModel gridLayout, bool autoSizeFont)
        {
            var deviceIdSelected = MaskPrinterId(deviceId, gridLayout.IsDoubleSide);

            var mediaTemplate = mediaTemplateRepository.GetDefaultTemplate(media.MediaDimension.Id, deviceIdSelected);
            var template = serializer.Deserialize<IList<Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings>>(mediaTemplate.Template);
            RecalculateGrid(template, gridLayout.Rows, gridLayout.Columns, gridLayout.BackRows, gridLayout.BackColumns);
            // Front cells are read after RecalculateGrid, so generation starts from the adjusted
            // grid, and the generated cells are appended to the same template list.
            var frontgridSettings = template.Front().ToList();
            template.AddRange(GenerateMissingSettings(frontgridSettings, gridLayout.Rows, gridLayout.Columns));

            if (gridLayout.IsDoubleSide && deviceId == PrintersCodes.Mk10Dh)
            {
                var backgridSettings = template.Back().ToList();
                template.AddRange(GenerateMissingSettings(backgridSettings, gridLayout.BackRows, gridLayout.BackColumns));
            }

            UpdateAutoSizeFont(autoSizeFont, template);
            return serializer.Serialize(template);
        }
    }
}
