using System.Linq;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Model.DataReaders;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.Models;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    /// <summary>
    /// Shared part of the spreadsheet import steps: the shared context, the active and busy
    /// flags, the row filter of the context's column filters, and the request that the wizard
    /// re-checks its commands.
    /// </summary>
    public abstract class NewDocumentWithExcelFileImportStepViewModelBase : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private bool _isActive;
        private bool _isBusy;

        protected NewDocumentWithExcelFileImportStepViewModelBase(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public IExcelFileImportContext DataImportContext { get; set; }

        public abstract bool Validate();

        /// <summary>
        /// Filters with no selected values are ignored; a row passes only if its cell matches a
        /// selected value in every remaining filter.
        /// </summary>
        protected bool FilterRow(IDataRow row)
        {
            return DataImportContext.Options.ColumnFilters
                .Where(filter => filter.FilterValues.Count > 0)
                .All(filter => filter.FilterValues.Contains(row.RowData[filter.ColumnIndex]));
        }

        protected void RefreshParentCommands()
        {
            _eventAggregator.GetEvent<RefreshExcelFileImportCommandsEvent>().Publish();
        }
    }
}
