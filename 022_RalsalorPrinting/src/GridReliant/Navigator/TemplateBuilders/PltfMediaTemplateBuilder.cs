/*
 * Builds a print template for media with an IPflMediaDimension by resizing the device's default
 * template to the requested grid. Media whose VerticalSegments is false get their frame resized by
 * RecalculateGridForPflSegmentedMedia. Other media use the base class grid recalculation. Both
 * paths then share the base class's cell generation and font handling.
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
    public class PltfMediaTemplateBuilder : MediaTemplateBuilderBase, ITemplateBuilder
    {
        private readonly ISerializer serializer;
        private readonly IMediaTemplateRepository mediaTemplateRepository;
        public PltfMediaTemplateBuilder(ISerializer serializer, IMediaTemplateRepository mediaTemplateRepository)
        {
            this.serializer = serializer;
            this.mediaTemplateRepository = mediaTemplateRepository;
        }
        public bool IsSupported(IMedia media)
        {
            // A null media or dimension returns false rather than throwing.
            return media?.MediaDimension is IPflMediaDimension;
        }

        public string BuildTemplate(IMedia media, int deviceId, LayoutGridModel gridLayout, bool autoSizeFont)
        {
            var mediaTemplate = mediaTemplateRepository.GetDefaultTemplate(media.MediaDimension.Id, deviceId);

            var settings = serializer.Deserialize<IList<IComponentSettings>>(mediaTemplate.Template);

            var frame = settings.OfType<IFrameSettings>().Single();

            // On this path the back rows and columns are not used.
            if (media.MediaDimension is IPflMediaDimension mediaDimension && !mediaDimension.VerticalSegments)
            {
                RecalculateGridForPflSegmentedMedia(frame.Rows, frame.Columns, gridLayout.Rows, gridLayout.Columns);
            }
            else
            {
                RecalculateGrid(settings, gridLayout.Rows, gridLayout.Columns, gridLayout.BackRows, gridLayout.BackColumns);
            }

            var frontGridSettings = settings.Front().ToList();

            var frontSettings = GenerateMissingSettings(frontGridSettings, gridLayout.Rows, gridLayout.Columns);
            settings.AddRange(frontSettings);

            UpdateAutoSizeFont(autoSizeFont, settings);

            return serializer.Serialize(settings);
        }

        /// <summary>
        /// Rows become equal shares of 100, with the last share taking the rounding remainder. The
        /// first column width is split into equal shares the same way. The first and last frame
        /// columns are then replaced by this split at both ends, and the middle columns are kept.
        /// Example: [40, 20, 40] with columns = 2 gives [20, 20, 20, 20, 20]. Rows and columns must
        /// be at least 1 and the frame must have two or more columns, or indexing throws.
        /// </summary>
        internal static void RecalculateGridForPflSegmentedMedia(IList<decimal> frameRows, IList<decimal> frameColumns, int rows, int columns)
        {
            var firstColumnWidth = frameColumns[0];

            var rowsHeight = Enumerable.Range(0, rows)
                .Select(e => 100m / rows)
                .ToList();
            var columnsWidth = Enumerable.Range(0, columns)
                .Select(e => firstColumnWidth / columns)
                .ToList();

            rowsHeight[rowsHeight.Count - 1] += (100 - rowsHeight.Sum());
            columnsWidth[columnsWidth.Count - 1] += (firstColumnWidth - columnsWidth.Sum());

            frameRows.Clear();
            frameRows.AddRange(rowsHeight);

            frameColumns.RemoveAt(frameColumns.Count - 1);
            frameColumns.RemoveAt(0);

            // Inserting the reversed list one item at a time at index 0 leaves the widths in their
            // original order at the front.
            columnsWidth.Reverse();
            columnsWidth.ForEach(e => frameColumns.Insert(0, e));

            // Each width is inserted at this fixed index after the reversal, so the right-hand
            // copy also ends up in its original order.
            var lastFrontGridColumn = frameColumns.Count;
            columnsWidth.ForEach(e => frameColumns.Insert(lastFrontGridColumn, e));
        }

    }

}
