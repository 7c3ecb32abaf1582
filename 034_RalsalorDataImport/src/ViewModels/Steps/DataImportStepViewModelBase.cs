/*
 * Holds the state shared by each import wizard step: its rows, number, title, active and visible
 * flags, and the import context. Moving to a step goes through SetContext. It makes the previous
 * step save into the context, hides that step, and hands the same context to this one. Assigning
 * the context then runs the AfterSetContext hook, which derived steps use to load their data.
 */
using Prism.Commands;
using Prism.Mvvm;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.Core.TemplateSelectors;
using System.Collections.ObjectModel;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public abstract class DataImportStepViewModelBase : BindableBase, IDataImportStepViewModel, IDataTemplateNameProvider
    {
        public abstract string DataTemplateName { get; }

        protected DataImportStepViewModelBase()
        {
            _dataRows = new ObservableCollection<DataRow>();
            // Steps start visible; SetContext hides the one being left.
            IsVisible = true;
        }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (value == _isActive) return;
                _isActive = value;
                RaisePropertyChanged();
            }
        }

        private byte _stepNo;
        public byte StepNo
        {
            get { return _stepNo; }
            protected internal set { _stepNo = value; }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            protected internal set { _title = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            protected internal set { _description = value; }
        }

        private IDataImportContext _dataImportContext;
        public IDataImportContext DataImportContext
        {
            get { return _dataImportContext; }
            set
            {
                _dataImportContext = value;
                // Runs on every assignment, even of the same context, so derived steps reload each
                // time.
                AfterSetContext();
            }
        }

        private bool _isVisible;

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        protected virtual void AfterSetContext()
        {
        }

        public virtual void UpdateContext()
        {
        }

        private readonly ObservableCollection<DataRow> _dataRows;

        public ObservableCollection<DataRow> Rows
        {
            get { return _dataRows; }
        }

        public virtual void SetContext(IDataImportStepViewModel stepViewModel)
        {
            // The previous step writes its state into the context before the context is passed on,
            // so this step's AfterSetContext reads current values.
            stepViewModel.UpdateContext();
            stepViewModel.IsActive = false;
            stepViewModel.IsVisible = false;
            IsActive = true;
            IsVisible = true;
            DataImportContext = stepViewModel.DataImportContext;
        }
    }
}
