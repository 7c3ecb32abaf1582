/*
 * Sets the number of copies of one marker to a new value; undo puts back the count the marker had
 * when the command was constructed.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable change of the number of copies of one marker.
    /// </summary>
    public class ChangeNumberOfCopies : ITrackableCommand
    {
        private readonly IMarkerViewModel _markerViewModel;
        private readonly int _numberOfCopies;
        private readonly int _previousNumberOfCopies;

        public ChangeNumberOfCopies(IMarkerViewModel markerViewModel, int numberOfCopies)
        {
            _markerViewModel = markerViewModel;
            _numberOfCopies = numberOfCopies;
            // Captured in the constructor, so the command must be created before the count
            // changes.
            _previousNumberOfCopies = markerViewModel.NumberOfCopies;
        }

        public void Execute()
        {
            _markerViewModel.UpdateNumberOfCopies(_numberOfCopies);
        }

        public void Undo()
        {
            _markerViewModel.UpdateNumberOfCopies(_previousNumberOfCopies);
        }
    }
}
