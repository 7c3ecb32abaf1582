/*
 * Adds a top margin, a left margin and a right value to a positioned area, and always passes null
 * validation errors to the base.
 */
namespace Ralsalor.Printing.TSeriesDevices.Navigator.Calculators
{
    public class BorderSize : AreaSizeAndPosition
    {
        private readonly int _marginTop;
        /// <summary>
        /// In SizesCalculator this receives the horizontal frame offset, which is 18 when a frame
        /// is drawn and 0 for NoFrame.
        /// </summary>
        private readonly int _marginLeft;
        private readonly int _right;

        public BorderSize(
            int width,
            int height,
            int top,
            int left,
            int marginTop,
            int marginLeft,
            int right) : base(width, height, top, left, null)
        {
            _marginTop = marginTop;
            _marginLeft = marginLeft;
            _right = right;
        }

        public int MarginTop => _marginTop;

        public int MarginLeft => _marginLeft;
        public int Right => _right;
    }
}
