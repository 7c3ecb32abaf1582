/*
 * Holds the standard DataMatrix symbol sizes, 24 square and 6 rectangular, sorted by descending
 * AreaSize. CalculateFor returns the first size in that order that fits within the given maximum
 * width and height, and throws ArgumentException when none does. X is checked against the height
 * and Y against the width.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class DataMatrixStandardSizeCalculator : IDataMatrixStandardSizeCalculator
    {
        /// <summary>
        /// Built once in the constructor and only read afterwards.
        /// </summary>
        private readonly IList<DataMatrixStandardSize> _orderedMatrixSize;

        public DataMatrixStandardSizeCalculator()
        {
            List<DataMatrixStandardSize> matrixSizes = new List<DataMatrixStandardSize>
            {
                new DataMatrixStandardSize(10, 10),
                new DataMatrixStandardSize(12, 12),
                new DataMatrixStandardSize(14, 14),
                new DataMatrixStandardSize(16, 16),
                new DataMatrixStandardSize(18, 18),
                new DataMatrixStandardSize(20, 20),
                new DataMatrixStandardSize(22, 22),
                new DataMatrixStandardSize(24, 24),
                new DataMatrixStandardSize(26, 26),
                new DataMatrixStandardSize(32, 32),
                new DataMatrixStandardSize(36, 36),
                new DataMatrixStandardSize(40, 40),
                new DataMatrixStandardSize(44, 44),
                new DataMatrixStandardSize(48, 48),
                new DataMatrixStandardSize(52, 52),
                new DataMatrixStandardSize(64, 64),
                new DataMatrixStandardSize(72, 72),
                new DataMatrixStandardSize(80, 80),
                new DataMatrixStandardSize(88, 88),
                new DataMatrixStandardSize(96, 96),
                new DataMatrixStandardSize(104, 104),
                new DataMatrixStandardSize(120, 120),
                new DataMatrixStandardSize(132, 132),
                new DataMatrixStandardSize(144, 144),

                new DataMatrixStandardSize(8, 18),
                new DataMatrixStandardSize(8, 32),
                new DataMatrixStandardSize(12, 26),
                new DataMatrixStandardSize(12, 36),
                new DataMatrixStandardSize(16, 36),
                new DataMatrixStandardSize(16, 48)
            };

            // With descending order, FirstOrDefault returns the fitting size with the highest
            // AreaSize. OrderByDescending is stable, so sizes with equal AreaSize keep their list
            // order.
            _orderedMatrixSize = matrixSizes.OrderByDescending(x => x.AreaSize).ToList();
        }

        public DataMatrixStandardSize CalculateFor(int maxWidth, int maxHeight)
        {
            // Both limits are inclusive. For example, with a maxWidth of 23 the 16×48 entry is
            // rejected because 48 > 23.
            DataMatrixStandardSize result = _orderedMatrixSize.FirstOrDefault(size => size.X <= maxHeight && size.Y <= maxWidth);

            if (result == null)
            {
                // This happens for small limits such as 9×9, where both 10×10 and the 8-row
                // entries, which need a width of at least 18, fail. The message gives the height
                // first.
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unable to find DataMatrix size for {0}x{1}", maxHeight, maxWidth));
            }

            return result;
        }
    }
}
