/*
 * Columns view model for the data editing grid that, once the columns have been built, asks the
 * data editing view model to load its state.
 */
using Ralsalor.Core.Views.Behavior;
using Ralsalor.DataImport.ViewModels.Steps;

namespace Ralsalor.DataImport.View.Behavior
{
    public class RadColumnsViewModel: ColumnsViewModel
    {
        private readonly IDataEditingViewModel _dataEditingViewModel;

        public RadColumnsViewModel(IDataEditingViewModel dataEditingViewModel) : base()
        {
            _dataEditingViewModel = dataEditingViewModel;
        }

        public override void ColumnsCreated()
        {
            // The base call runs first so the columns exist before LoadState runs.
            base.ColumnsCreated();
            _dataEditingViewModel.LoadState();
        }
    }
}
