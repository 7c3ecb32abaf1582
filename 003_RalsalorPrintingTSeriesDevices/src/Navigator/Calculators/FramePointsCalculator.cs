/*
 * Computes the six anchor points of a frame drawn around text, in the frame component's own
 * coordinates. Top and bottom corners share one vertical inset from PointTop, mirrored by BottomY,
 * and their x values depend on the frame type. The centre points sit half the border thickness in
 * from each side, at mid-height.
 */
using System.Windows;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Printing.TSeriesDevices.Navigator.Calculators
{
    public class FramePointsCalculator : IFramePointsCalculator
    {
        /// <summary>
        /// Acts as a lower bound on the top inset, so the corners can rise at most 4 units above
        /// the component's top.
        /// </summary>
        private const int MaxOffset = -4;

        public double PointTop(IFrameComponentViewModel viewModel)
        {
            var textHeight = viewModel.MinFontSpaceHeight;

            var topOffset = viewModel.BorderThickness/2d + 3.6;

            // Example: Height 40, text height 20 and border 2.8 give an offset of 5, so the inset
            // is 10 - 5 = 5; Height 20 with text 24 gives -7, which is raised to -4.
            var diff = (viewModel.Height - textHeight)/2d - topOffset;

            var result = diff > MaxOffset ? diff : MaxOffset;

            return result;
        }

        private static double CenterVertical(IFrameComponentViewModel viewModel)
        {
            return viewModel.Height/2d;
        }

        private double BottomY(IFrameComponentViewModel viewModel)
        {
            return viewModel.Height - PointTop(viewModel);
        }

        private static double LeftX(IFrameComponentViewModel viewModel)
        {
            // Only these two frame types put the left corners at half the side border width; every
            // other type uses the full width.
            if (viewModel.FrameType == FrameType.FrameAndBasement || viewModel.FrameType == FrameType.FrameUnderlined)
            {
                return viewModel.RightLeftBorderWidth/2d;
            }

            return viewModel.RightLeftBorderWidth;
        }

        private static double RightX(IFrameComponentViewModel viewModel)
        {
            if (viewModel.FrameType == FrameType.BaseUnderlined)
            {
                return viewModel.Width - viewModel.RightLeftBorderWidth/2d;
            }

            if (viewModel.FrameType == FrameType.FrameUnderlined)
            {
                return viewModel.Width - viewModel.RightLeftBorderWidth/2d;
            }

            // Both underlined types return above, so here the right side mirrors LeftX: half the
            // border width in for FrameAndBasement, the full width for any other type.
            return viewModel.Width - LeftX(viewModel);
        }

        public Point TopLeftPointFor(IFrameComponentViewModel viewModel)
        {
            return new Point(LeftX(viewModel), PointTop(viewModel));
        }

        public Point CenterLeftPointFor(IFrameComponentViewModel viewModel)
        {
            return new Point(HalfBorderThickness(viewModel), CenterVertical(viewModel));
        }

        private static double HalfBorderThickness(IFrameComponentViewModel viewModel)
        {
            return viewModel.BorderThickness/2d;
        }

        public Point BottomLeftPointFor(IFrameComponentViewModel viewModel)
        {
            return new Point(LeftX(viewModel), BottomY(viewModel));
        }

        public Point TopRightPointFor(IFrameComponentViewModel viewModel)
        {
            return new Point(RightX(viewModel), PointTop(viewModel));
        }

        public Point CenterRightPointFor(IFrameComponentViewModel viewModel)
        {
            return new Point(viewModel.Width - HalfBorderThickness(viewModel), CenterVertical(viewModel));
        }

        public Point BottomRightPointFor(IFrameComponentViewModel viewModel)
        {
            return new Point(RightX(viewModel), BottomY(viewModel));
        }
    }
}
