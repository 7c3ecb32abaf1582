/*
 * Read-only wrapper that presents a navigator view model for preview. Getters pass through to the
 * wrapped model, IsReadOnly and IsPreviewOnly always report true, and each setter throws
 * ReadOnlyException instead of changing the model. The action members are stubs: the methods do
 * nothing, the filter command and scroll target are null, and PropertyChanged is never raised
 * here. Dispose leaves the wrapped model untouched, so whoever owns it stays responsible for
 * disposing it.
 */
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Data;
using Prism.Commands;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.ViewModels
{
    public class ReadOnlyDataImportNavigator : INavigatorViewModelCore
    {
        /// <summary>
        /// Never replaced after construction; the passthrough getters read it on every access, so
        /// changes made to the model directly show through this wrapper.
        /// </summary>
        private readonly INavigatorViewModelCore _model;

        public event PropertyChangedEventHandler PropertyChanged;

        public ReadOnlyDataImportNavigator(INavigatorViewModelCore model)
        {
            _model = model;
        }

        #region INavigatorViewModelCore

        public decimal AutoSize
        {
            get => _model.AutoSize;
            set => throw new ReadOnlyException("Can't change AutoSize on read-only data");
        }

        #region IMarkerList

        /// <summary>
        /// Returns whatever collection the model returns without wrapping it, so callers can still
        /// add or remove items; only assignment through this wrapper is blocked.
        /// </summary>
        public ObservableRangeCollection<IMarkerController> SelectedMarkerControllers => _model.SelectedMarkerControllers;

        public RapidRangeObservableCollection<IMarkerController> MarkerControllers => _model.MarkerControllers;

        #endregion

        public IDocumentSettingsViewModel DocumentSettings => _model.DocumentSettings;

        public int PrinterId => _model.PrinterId;

        public int Scale => _model.Scale;
        /// <summary>
        /// Always true, whatever the wrapped model reports.
        /// </summary>
        public bool IsReadOnly
        {
            get => true;
            set => throw new ReadOnlyException("Can't change IsReadOnly on read-only data");
        }

        public bool IsPreviewOnly => true;

        public IMedia DocumentMedia => _model.DocumentMedia;

        public string DocumentTemplateContent
        {
            get => _model.DocumentTemplateContent;
            set => throw new ReadOnlyException("Can't change TemplateContent on read-only data");
        }

        public IMarkingDocument OpenedDocument
        {
            get => _model.OpenedDocument;
            set => throw new ReadOnlyException("Can't change MarkingDocument on read-only data");
        }

        public ListCollectionView MarkerControllersCollectionView => _model.MarkerControllersCollectionView;

        public string HeaderText => _model.HeaderText;

        public bool IsBusy
        {
            get => _model.IsBusy;
            set => throw new ReadOnlyException(nameof(IsBusy) + " is read only");
        }

        public string BusyContent
        {
            get => _model.BusyContent;
            set => throw new ReadOnlyException(nameof(BusyContent) + " is read only");
        }

        public IRulerViewModel RulerViewModel
        {
            get => _model.RulerViewModel;
            set => throw new ReadOnlyException(nameof(RulerViewModel) + " is read only");
        }

        /// <summary>
        /// Does nothing, so marker length changes are not passed on to the wrapped model.
        /// </summary>
        public void MarkerLengthChanged()
        {
        }

        /// <summary>
        /// Does nothing; the wrapped model's own subscriptions are left as they are.
        /// </summary>
        public void Unsubscribe()
        {
        }

        /// <summary>
        /// Null, so anything bound to it receives no command at all.
        /// </summary>
        public DelegateCommand ApplyMarkerCollectionFilteringCommand => null;

        public IMarkerController ScrollTargetMarkerController { get => null; }
        public void ScrollToMarkerController(IMarkerController markerController)
        {
        }

        public void Dispose()
        {
        }
        #endregion
    }
}
