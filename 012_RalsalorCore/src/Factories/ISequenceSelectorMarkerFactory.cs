/*
 * Creates a sequence selector marker view model from a marker's width and height, its background,
 * media geometry and foreground strings, and its orientation.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Factories
{
    public interface ISequenceSelectorMarkerFactory
    {
        ISequenceSelectorMarkerViewModel CreateSequenceSelectorMarkerViewModel(int markerWidth, int markerHeight, string markerBackground, string mediaGeometry, string foregroundColor, MarkerOrientation markerOrientation);
    }
}
