/*
 * Builds the serialized component template for PPT media. It loads the default template using the
 * device id as passed, without masking, then deserializes it and adjusts the grid. Only missing
 * front cells are appended before the auto-size font flag is applied and the result is serialized.
 * The override trims whatever the base generator returns to the requested grid.
 */
using System.Collections.Generic;
using Norbeza.Infrastructure.Serializers;
using System.Linq;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders
{
    public class PptMediaTemplateBuilder : MediaTemplateBuilderBase, ITemplateBuilder
    {
        private readonly ISerializer serializer;
        private readonly IMediaTemplateRepository mediaTemplateRepository;

        public PptMediaTemplateBuilder(IMediaTemplateRepository mediaTemplateRepository, ISerializer serializer)
        {
            this.mediaTemplateRepository = mediaTemplateRepository;
            this.serializer = serializer;
        }

        public bool IsSupported(IMedia media)
        {
            return media.MediaDimension is IPptMediaDimension;
        }

        public string BuildTemplate(IMedia media, int deviceId, LayoutGridModel gridLayout, bool autoSizeFont)
        {
            // Back rows and columns are passed to RecalculateGrid, but no back cells are generated
            // in this builder.
            var mediaTemplate = mediaTemplateRepository.GetDefaultTemplate(media.MediaDimension.Id, deviceId);
            var settings = serializer.Deserialize<IList<Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings>>(mediaTemplate.Template);
            RecalculateGrid(settings, gridLayout.Rows, gridLayout.Columns, gridLayout.BackRows, gridLayout.BackColumns);

            // The override below drops generated cells that fall outside the chosen grid.
            var frontGridSettings = settings.Front().ToList();
            settings.AddRange(GenerateMissingSettings(frontGridSettings, gridLayout.Rows, gridLayout.Columns));

            UpdateAutoSizeFont(autoSizeFont, settings);

            return serializer.Serialize(settings);
        }

        /// <summary>
        /// Drops any generated cell whose Col exceeds columns - 1 or whose Row exceeds rows - 1.
        /// For a 2-row, 3-column grid, a cell at Col 3 or at Row 2 is removed, while a cell at Col
        /// 2, Row 1 stays.
        /// </summary>
        protected override List<Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings> GenerateMissingSettings(IList<Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings> components, int rows, int columns)
        {
            var missing = base.GenerateMissingSettings(components, rows, columns);

            missing.RemoveAll(e => e.Col > columns - 1 || e.Row > rows - 1);

            return missing;
        }
    }
}
