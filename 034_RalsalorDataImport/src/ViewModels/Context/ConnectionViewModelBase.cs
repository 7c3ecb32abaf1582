using System;
using System.Windows;
using Prism.Mvvm;
using Ralsalor.Core.DataImport;

namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// Row range, row merging, marking template and settings shared by every import source. Each
    /// setting raises PropertyChanged, which makes the data source step read the source again.
    /// </summary>
    public abstract class ConnectionViewModelBase : BindableBase, IConnectionViewModel
    {
        private string _markingDocumentTemplate;
        private bool _customRange;
        private bool _mergeRows;
        private int? _mergeRowsNumber;
        private int? _fromRow;
        private int? _toRow;
        private IMarkerSettingsContextBase _settings;

        public abstract string DataTemplateName { get; }

        public abstract bool IsValid { get; }

        public string MarkingDocumentTemplate
        {
            get => _markingDocumentTemplate;
            set => SetProperty(ref _markingDocumentTemplate, value);
        }

        public bool CustomRange
        {
            get => _customRange;
            set => SetProperty(ref _customRange, value);
        }

        public bool MergeRows
        {
            get => _mergeRows;
            set => SetProperty(ref _mergeRows, value);
        }

        public Int32? MergeRowsNumber
        {
            get => _mergeRowsNumber;
            set => SetProperty(ref _mergeRowsNumber, value);
        }

        public Int32? FromRow
        {
            get => _fromRow;
            set => SetProperty(ref _fromRow, value);
        }

        public Int32? ToRow
        {
            get => _toRow;
            set => SetProperty(ref _toRow, value);
        }

        /// <summary>
        /// A single-step source is imported straight from the data source step, with settings
        /// that the source itself supplies.
        /// </summary>
        public virtual Boolean IsSingleStepView => false;

        public virtual Boolean IsFilterRangeVisible => true;

        public Visibility RangeVisibility => IsFilterRangeVisible ? Visibility.Visible : Visibility.Collapsed;

        public IMarkerSettingsContextBase Settings
        {
            get => _settings;
            set => SetProperty(ref _settings, value);
        }
    }
}
