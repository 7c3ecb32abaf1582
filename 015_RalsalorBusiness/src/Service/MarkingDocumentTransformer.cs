/*
 * Rewrites marking documents moved between label printers so each template has one frame with a
 * single full-width column and one row per text box. Transform clears the document's center-line
 * and underline settings. It then deserializes the document template and each marker's own
 * template, reshapes the frame and text boxes, and serializes the result back into that template's
 * content. Row heights come from a lookup keyed by the number of text boxes.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.Service
{
    [System.CLSCompliant(false)]
    public class MarkingDocumentTransformer : IMarkingDocumentTransformer
    {
        private readonly ISerializer _serializer;
        /// <summary>
        /// Printers whose documents hold one frame with one to three text lines.
        /// </summary>
        private readonly ImmutableArray<int> _labelTypes = new[]
            {
                PrintersCodes.T800,
                PrintersCodes.T1000,
                PrintersCodes.T2000
            }.ToImmutableArray();

        private const string FontFamily = "Lucida Console";

        /// <summary>
        /// Row height percentages per text box count, each set summing to 100; three boxes get
        /// 33.3, 33.3 and 33.4. A count outside 1 to 3 makes the lookup in Transform throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<int, decimal[]> _geometryMap = new Dictionary<int, decimal[]>
            {
                {1, new[] {100m}},
                {2, new[] {50m, 50m}},
                {3, new[] {33.3m, 33.3m, 33.4m}}
            };


        public MarkingDocumentTransformer(ISerializer serializer)
        {
            _serializer = serializer;
        }


        /// <summary>
        /// Converts between two different label printers only; Transform expects the single-frame
        /// layout of their templates.
        /// </summary>
        public bool IsSupported(int sourcePrinterId, int targetPrinterId)
        {
            return sourcePrinterId != targetPrinterId && _labelTypes.Contains(sourcePrinterId) && _labelTypes.Contains(targetPrinterId);
        }


        public void Transform(IMarkingDocument document)
        {
            document.DocumentSettings.CenterLine = false;
            document.DocumentSettings.UnderLine = false;

            Transform(document.MarkerTemplate);
            foreach (var marker in document.Markers)
            {
                // Markers without their own template are skipped and keep the shared document
                // template.
                if (marker.MarkerTemplate != null)
                {
                    Transform(marker.MarkerTemplate);
                }
            }
        }


        private void Transform(IMarkerTemplate template)
        {
            var components = _serializer.Deserialize<IList<IComponentSettings>>(template.Content);
            // Single throws unless the content holds exactly one frame.
            var border = components.OfType<IFrameSettings>().Single();
            var textBoxes = components.OfType<ITextBoxSettings>().ToList();

            border.ColumnsNumber = 1;
            border.Columns.Clear();
            border.Columns.Add(100);

            border.Rows.Clear();
            // The row count equals the number of text boxes, so the loop below puts box i in row i
            // in document order. With two boxes they land in rows 0 and 1 at 50 percent each.
            border.RowsNumber = textBoxes.Count;

            border.MarginLeftInMm = 2;
            border.MarginTopInMm = 0.5m;
            border.FrameType = FrameType.None;
            border.MarginMode = MarginMode.Relative;

            // The rows were cleared above, so the added heights replace the old layout rather than
            // append to it.
            foreach (var row in _geometryMap[textBoxes.Count])
            {
                border.Rows.Add(row);
            }

            for (var i = 0; i < border.RowsNumber; i++)
            {
                textBoxes[i].Row = i;
                textBoxes[i].RowSpan = 1;
                textBoxes[i].ColSpan = 1;
                textBoxes[i].FontFamily = FontFamily;
                AlignmentNormalize(textBoxes[i]);
                OrientationNormalize(textBoxes[i]);
            }

            template.Content = _serializer.Serialize(components);
        }


        /// <summary>
        /// Justify becomes Left and every box is centered vertically; other horizontal alignments
        /// are kept.
        /// </summary>
        private static void AlignmentNormalize(IGridComponentSettings component)
        {
            if (component.Alignment == Alignment.Justify)
            {
                component.Alignment = Alignment.Left;
            }

            component.VAlignment = VAlignment.Middle;
        }


        /// <summary>
        /// Only Vertical90 is remapped, to Horizontal180; every other orientation is left as it is.
        /// </summary>
        private static void OrientationNormalize(IGridComponentSettings component)
        {
            if (component.Orientation == Orientation.Vertical90)
            {
                component.Orientation = Orientation.Horizontal180;
            }
        }
    }
}
