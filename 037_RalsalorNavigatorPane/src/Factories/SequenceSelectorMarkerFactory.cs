/*
 * Creates sequence selector marker view models by passing the width, height, background, media
 * geometry, foreground colour and orientation straight to the view model constructor, with no
 * checks or state of its own.
 */
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.NavigatorPane.ViewModels;

namespace Ralsalor.NavigatorPane.Factories
{
    public class SequenceSelectorMarkerFactory : ISequenceSelectorMarkerFactory
    {
        public ISequenceSelectorMarkerViewModel CreateSequenceSelectorMarkerViewModel(int markerWidth, int markerHeight,
            string markerBackground, string mediaGeometry, string foregroundColor, MarkerOrientation markerOrientation)
        {
            return new SequenceSelectorMarkerViewModel(markerWidth, markerHeight, markerBackground, mediaGeometry,
                foregroundColor, markerOrientation);
        }
    }
}
