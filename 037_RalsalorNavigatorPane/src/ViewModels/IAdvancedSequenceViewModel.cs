/*
 * Contract for a modal dialog view model that assembles a sequence from parts. It offers commands
 * to add, edit, save and delete columns and to add the finished sequence to the navigator. It also
 * joins the marker list, selection and property-change contracts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Prism.Commands;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.ViewModels
{
    public interface IAdvancedSequenceViewModel : IMarkerListWithSettings, ISelectableMarkersList, INotifyPropertyChanged, IModalDialogViewModel
    {
        bool CanDrag { get; }

        DelegateCommand SaveColumn { get; }
        DelegateCommand AddSequenceToNavigator { get; }
        DelegateCommand<ISequenceFormat> EditColumnCommand { get; }
        DelegateCommand AddColumnCommand { get; }
        DelegateCommand<ISequenceFormat> DeleteColumnCommand { get; }

        /// <summary>
        /// Hands over the navigator view model the dialog works against; no other member of this
        /// contract accepts a navigator.
        /// </summary>
        void Init(INavigatorViewModelCore navigatorViewModel);

        ObservableCollection<ISequencePart> AvailableParts { get; }
        /// <summary>
        /// Range collections for the parts picked so far and their text preview, kept apart from
        /// the available parts.
        /// </summary>
        ObservableRangeCollection<ISequencePart> NewSequenceParts { get; }
        ObservableRangeCollection<IBaselineAlignmentText> NewTextPreview { get; }
        /// <summary>
        /// Sequence data rows, the same row type the sequence marker controller factory expands
        /// into marker controllers.
        /// </summary>
        IList<DataRow> Rows { get; }
    }
}
