/*
 * Extends AreaSize with a top-left position and the validation errors found when the area was
 * computed; every value is fixed at construction.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.TSeriesDevices.Navigator.Calculators
{
    public class AreaSizeAndPosition : AreaSize
    {
        private readonly int _top;
        private readonly int _left;
        /// <summary>
        /// Can be null: BorderSize passes null here, while SizesCalculator's text box methods pass
        /// a list that is empty when the text fits.
        /// </summary>
        private readonly IList<IValidationInfo> _validationErrors;

        public AreaSizeAndPosition(
            int width,
            int height,
            int top,
            int left,
            IList<IValidationInfo> validationErrors) : base(width, height)
        {
            _top = top;
            _left = left;
            _validationErrors = validationErrors;
        }

        public int Top => _top;

        public int Left => _left;

        public IList<IValidationInfo> ValidationErrors => _validationErrors;
    }
}
