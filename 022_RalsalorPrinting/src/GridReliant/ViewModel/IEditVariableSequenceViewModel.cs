/*
 * Contract the editor dialog binds to: the preview text, the drag flag, the palette and
 * chosen-part collections, the marker view model, the edit controller and the apply command. Init
 * must be called before binding. The concrete class's remove command is not part of this contract.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Commands;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Views;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public interface IEditVariableSequenceViewModel
    {
        bool CanDrag { get; }
        string PreviewText { get; }
        ObservableCollection<IVariableSequencePartViewModel> AvailableParts{ get; }
        ObservableCollection<IVariableSequencePartViewModel> NewSequenceParts { get; }

        void Init(IMarkerListWithSettings markerListWithSettings, IList<IComponentSettings> componentSettings,
            ILayoutGridButtonViewModel selectedCell, decimal mediaHeight, int area, IVariableSequenceSettings currentSettings);
        IMarkerViewModel MarkerViewModel { get; }
        IMarkerController EditMarkerController { get; }
        DelegateCommand ApplySequenceCommand { get; }
    }
}
