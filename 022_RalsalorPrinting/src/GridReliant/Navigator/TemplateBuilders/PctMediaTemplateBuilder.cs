/*
 * Builds a print template for media with an IPctMediaDimension: it loads the device's default
 * template, resizes it to the requested grid and serializes it back. BuildTemplate runs three
 * static steps in a fixed order. AdjustGridToPctMedia resizes the frame,
 * GenerateGridMissingSettings normalizes the front cells and clones them across the grid, and
 * AdjustMissingFrontGridColumns then sets column spans over the result. All three use edge columns
 * 0 and columns + 1 around grid columns 1 to columns.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders
{
    public class PctMediaTemplateBuilder : ITemplateBuilder
    {
        private readonly ISerializer serializer;
        private readonly IMediaTemplateRepository mediaTemplateRepository;
        public PctMediaTemplateBuilder(IMediaTemplateRepository mediaTemplateRepository, ISerializer serializer)
        {
            this.mediaTemplateRepository = mediaTemplateRepository;
            this.serializer = serializer;
        }
        public bool IsSupported(IMedia media)
        {
            return media.MediaDimension is IPctMediaDimension;
        }

        public string BuildTemplate(IMedia media, int deviceId, LayoutGridModel gridLayout, bool autoSizeFont)
        {

            var mediaTemplate = mediaTemplateRepository.GetDefaultTemplate(media.MediaDimension.Id, deviceId);

            var settings = serializer.Deserialize<IList<IComponentSettings>>(mediaTemplate.Template);
            AdjustGridToPctMedia(settings, gridLayout.Rows, gridLayout.Columns);

            var frontGridSettings = settings.Front().ToList();

            // The template's front cells are edited in place and only the new clones are returned,
            // so the clones are appended here.
            var frontSettings = GenerateGridMissingSettings(frontGridSettings, gridLayout.Rows, gridLayout.Columns);
            settings.AddRange(frontSettings);

            // Front() is read again so that spans are also set on the clones just added.
            AdjustMissingFrontGridColumns(settings.Front().ToList(), gridLayout.Columns);

            if (autoSizeFont)
            {
                // This covers every text box in the template, not only front grid cells.
                settings.OfType<ITextBoxSettings>().ForEach(e => e.FontSize = 0);
            }

            return serializer.Serialize(settings);
        }

        /// <summary>
        /// Row-0 cells strictly between the edges merge into the one with the lowest column, which
        /// spans them all while the rest get ColSpan 0; First throws if there are none. Below row
        /// 0, spans shrink by one on columns 1 and columns + 1 and grow on columns 0 and columns.
        /// Example with columns = 3 and spans of 1: cells in columns 1 and 4 drop to 0, and cells
        /// in columns 0 and 3 rise to 2.
        /// </summary>
        private static void AdjustMissingFrontGridColumns(IList<IGridComponentSettings> settings, int columns)
        {
            var filteredSettings = settings
                .Where(e => e.Row == 0 && e.Col != 0 && e.Col != columns + 1)
                .OrderBy(e => e.Col)
                .ToList();
            var first = filteredSettings.First();
            first.ColSpan = filteredSettings.Count;
            filteredSettings.Skip(1).ForEach(e => e.ColSpan = 0);

            var verticalColsSegment = new[] { 1, columns + 1 };
            // With a single grid column, column 0 gains two spans instead of one.
            var staticColsSegment = columns == 1 ? new[] { 0 } : new[] { 0, columns };

            var frontSettings = settings.Where(e => e.Row > 0).ToList();

            frontSettings
                .Where(e => verticalColsSegment.Contains(e.Col))
                .ToList()
                .ForEach(e => e.ColSpan -= 1);

            frontSettings
                .Where(e => staticColsSegment.Contains(e.Col))
                .ToList()
                .ForEach(e => e.ColSpan += 3 - staticColsSegment.Length);
        }

        /// <summary>
        /// Cells in the highest column move to columns + 1 and all spans reset to 1. Each column-1
        /// cell is cloned into columns 2 to columns. Every cell in the maximum Rows() row, column
        /// clones included, is then cloned into rows 2 to rows, each clone getting a fresh Id.
        /// Example with rows = 2, columns = 3 and row-1 cells at columns 1 and 2: the column-2 cell
        /// moves to 4, column 1 is cloned to 2 and 3, and those four cells are cloned to row 2,
        /// giving six clones.
        /// </summary>
        private static IEnumerable<IComponentSettings> GenerateGridMissingSettings(IList<IGridComponentSettings> settings, int rows, int columns)
        {
            var lastRow = settings.Rows().Max();
            var lastColumn = settings.Max(e => e.Col);

            settings.Where(e => e.Col == lastColumn).ForEach(e => e.Col = columns + 1);
            settings.ForEach(e =>
            {
                e.ColSpan = 1;
                e.RowSpan = 1;
            });

            var result = new List<IGridComponentSettings>(settings);

            foreach (var setting in settings.Where(e => e.Col == 1).ToList())
            {
                for (var col = 1; col < columns; col++)
                {
                    var clone = (IGridComponentSettings)((ICloneable)setting).Clone();
                    clone.Col = 1 + col;
                    clone.Id = Guid.NewGuid();
                    result.Add(clone);
                }
            }

            var lastRowSettings = result.Where(e => e.Row == lastRow).ToList();

            for (var row = 1; row < rows; row++)
            {
                foreach (var setting in lastRowSettings)
                {
                    var clone = (IGridComponentSettings)((ICloneable)setting).Clone();
                    clone.Row = 1 + row;
                    clone.Id = Guid.NewGuid();
                    result.Add(clone);
                }
            }

            // Only clones are returned; the originals stay in the list passed in.
            result.RemoveAll(settings.Contains);

            return result;
        }

        /// <summary>
        /// The first column width becomes the width of both edge columns. The grid shares 100
        /// equally, the last share absorbs the decimal rounding remainder, and the first and last
        /// shares each lose one edge width, so the sum stays 100. Example with a first column of 5
        /// and columns = 2: [50, 50] becomes [5, 45, 45, 5].
        /// </summary>
        private static void AdjustGridToPctMedia(IList<IComponentSettings> settings, int rows, int columns)
        {
            var frameSetting = settings.OfType<IFrameSettings>().Single();

            var lastColumn = frameSetting.Columns[0];

            var frameColumns = Enumerable.Range(0, columns)
                .Select(e => 100m / columns)
                .ToList();

            frameColumns[frameColumns.Count - 1] += 100 - frameColumns.Sum();

            frameColumns[0] -= lastColumn;

            frameColumns[frameColumns.Count - 1] -= lastColumn;

            frameColumns.Insert(0, lastColumn);
            frameColumns.Add(lastColumn);

            frameSetting.Columns.Clear();
            frameSetting.Columns.AddRange(frameColumns);

            var lastRow = frameSetting.Rows.Last();

            // Only the last row height is split, and earlier rows are kept with no remainder
            // correction. Example: [20, 80] with rows = 4 gives [20, 20, 20, 20, 20].
            var frameRows = Enumerable.Range(0, rows).Select(e => lastRow / rows).ToList();

            frameSetting.Rows.RemoveAt(frameSetting.Rows.Count - 1);
            frameSetting.Rows.AddRange(frameRows);

            frameSetting.RowsNumber = frameSetting.Rows.Count;
            frameSetting.ColumnsNumber = frameSetting.Columns.Count;
        }
    }
}
