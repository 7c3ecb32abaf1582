using System;
using Prism.Commands;
using Ralsalor.Core.Controller;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// The navigator of one opened document: its markers, media and template, busy state and
    /// scrolling.
    /// </summary>
    public interface INavigatorViewModelCore : IMarkerListWithSettings, IDisposable
    {
        IMedia DocumentMedia { get; }

        string DocumentTemplateContent { get; set; }

        IMarkingDocument OpenedDocument { get; set; }

        string HeaderText { get; }

        bool IsBusy { get; set; }

        string BusyContent { get; set; }

        IRulerViewModel RulerViewModel { get; set; }

        DelegateCommand ApplyMarkerCollectionFilteringCommand { get; }

        IMarkerController ScrollTargetMarkerController { get; }

        void ScrollToMarkerController(IMarkerController markerController);

        /// <summary>
        /// Drops the event subscriptions of the navigator.
        /// </summary>
        void Unsubscribe();
    }
}
