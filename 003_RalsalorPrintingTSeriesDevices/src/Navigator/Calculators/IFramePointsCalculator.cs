/*
 * Contract that maps a frame component view model to WPF Points at six anchors, the left and right
 * edges at top, center and bottom.
 */
using System.Windows;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Printing.TSeriesDevices.Navigator.Calculators
{
    public interface IFramePointsCalculator
    {
        /// <summary>
        /// Unlike the six Point methods, this one returns a single double.
        /// </summary>
        double PointTop(IFrameComponentViewModel viewModel);
        Point TopLeftPointFor(IFrameComponentViewModel viewModel);
        Point CenterLeftPointFor(IFrameComponentViewModel viewModel);
        Point BottomLeftPointFor(IFrameComponentViewModel viewModel);
        Point TopRightPointFor(IFrameComponentViewModel viewModel);
        Point CenterRightPointFor(IFrameComponentViewModel viewModel);
        Point BottomRightPointFor(IFrameComponentViewModel viewModel);
    }
}
