/*
 * Backs the variable sequence editor. It holds the available parts and the new sequence's parts as
 * observable collections, along with a preview text, a drag flag, the marker view model and
 * controller, and a Prism command that applies the sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Commands;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public interface IEditVariableSequenceViewModel
    {
        bool CanDrag { get; }
        string PreviewText { get; }
        ObservableCollection<IVariableSequencePartViewModel> AvailableParts { get; }
        ObservableCollection<IVariableSequencePartViewModel> NewSequenceParts { get; }
        /// <summary>
        /// Takes the same inputs as the composer service's SetSequence, in the same order.
        /// </summary>
        void Init(
            IMarkerListWithSettings markerListWithSettings,
            IList<IComponentSettings> componentSettings,
            ILayoutGridButtonViewModel selectedCell,
            decimal mediaHeight,
            int area,
            IVariableSequenceSettings currentSettings);

        IMarkerViewModel MarkerViewModel { get; }
        IMarkerController EditMarkerController { get; }
        DelegateCommand ApplySequenceCommand { get; }
    }
}
