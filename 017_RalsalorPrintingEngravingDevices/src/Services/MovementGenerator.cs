namespace Ralsalor.Printing.EngravingDevices.Services
{
    using Ralsalor.Common.Extensions;
    using Ralsalor.Printing.EngravingDevices.Model;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    /// <see cref="IMovementGenerator"/> implementation that works with <see cref="Bitmap"/> that is a result of #RIP.
    /// </summary>
    public class MovementGenerator : IMovementGenerator
    {
        /// <summary>
        /// Size of a single dot in millimeters.
        /// </summary>
        private const decimal DotsPerMillimeterInverted = 0.0833333333333333333333333333m;

        /// <summary>
        /// Maximum allowed overscan.
        /// </summary>
        private const decimal MaxOverscan = 5;

        /// <summary>
        /// Converter that can convert <see cref="Bitmap"/> to black pixel spans.
        /// Each <see cref="IBlackPixelSpanList"/> contains sorted by X coordinate <see cref="BlackPixelSpan"/> 
        /// that must be engraved at specific Y coordinate.
        /// </summary>
        private readonly IBitmapToPixelSpanConverter _bitmapToPixelSpanConverter;

        /// <summary>
        /// Creates <see cref="MovementGenerator"/> instance.
        /// </summary>
        /// <param name="bitmapToPixelSpanConverter">
        /// Component that can convert <see cref="Bitmap"/> to black pixel spans.
        /// Each <see cref="IBlackPixelSpanList"/> contains sorted by X coordinate <see cref="BlackPixelSpan"/> 
        /// that must be engraved at specific Y coordinate.
        /// </param>
        public MovementGenerator(IBitmapToPixelSpanConverter bitmapToPixelSpanConverter)
        {
            _bitmapToPixelSpanConverter = bitmapToPixelSpanConverter;
        }

        /// <inheritdoc />
        public IList<IList<IMovement>> Generate(Bitmap bitmap, GCodeOptions options)
        {
            // Overscan is kept within 0 to MaxOverscan millimeters.
            var overscan = options.Overscan.Clamp(decimal.Zero, MaxOverscan);
            var spansList = _bitmapToPixelSpanConverter.Convert(bitmap);
            var result = new List<IList<IMovement>>(bitmap.Height);
            var rowIndex = 0;
            foreach (var spans in spansList)
            {
                // Empty rows still advance rowIndex so later rows keep their true Y position.
                if (spans.Count == 0)
                {
                    rowIndex++;
                    continue;
                }

                var row = new List<IMovement>();
                // Each pixel row is one dot high; at 1/12 mm per dot, row 24 sits at Y = 2 mm.
                var y = rowIndex * DotsPerMillimeterInverted;
                foreach (var span in spans)
                {
                    IMovement rapidMovement = new RapidMovement(span.StartX * DotsPerMillimeterInverted, y);
                    IMovement engraveMovement = new EngraveMovement(span.EndX * DotsPerMillimeterInverted, y);

                    // Each span becomes a rapid move to its start followed by an engrave move to
                    // its end at the same Y.
                    row.Add(rapidMovement);
                    row.Add(engraveMovement);
                }

                if (overscan > decimal.Zero && row.Count > 0)
                {
                    // For reversed rows the head travels right to left, so the run-in and run-out
                    // extend in the opposite direction.
                    var overscanMultiplier = spans.IsReversed ? -1 : 1;

                    // The run-in and run-out are rapid moves outside the engraved range, letting
                    // the head reach steady speed before the first span and after the last.
                    row.Insert(
                        0,
                        new RapidMovement(
                            row.First().X - overscan * overscanMultiplier,
                            y));

                    row.Add(
                        new RapidMovement(
                            row.Last().X + overscan * overscanMultiplier,
                            y));
                }

                result.Add(row);
                rowIndex++;
            }

            return result;
        }
    }
}
