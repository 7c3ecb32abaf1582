/*
 * Builds the view models for the steps of a data import flow: opening a data source, editing data
 * and editing markers. Each new step comes from an injected delegate and is given the import
 * context of the step being left. When leaving a data or marker editing step, UpdateContext is
 * called on that step before its context is read. Moving on to marker editing also copies columns
 * and rows across.
 */
using System;
using System.Linq;
using Ralsalor.Core.Helpers;
using Ralsalor.Core;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Domain.Entities.AppSettings;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.Factories
{
  public class DataImportStepsViewModelFactory : IDataImportStepsViewModelFactory
  {
    private readonly Func<IOpenDataSourceViewModel> _createOpenDataSourceViewModel;
    private readonly Func<IDataEditingViewModel> _createDataEditingViewModel;
    private readonly Func<IMarkerEditingViewModel> _createMarkerEditingViewModel;

    public DataImportStepsViewModelFactory(
      Func<IOpenDataSourceViewModel> createOpenDataSourceViewModel,
      Func<IDataEditingViewModel> createDataEditingViewModel,
      Func<IMarkerEditingViewModel> createMarkerEditingViewModel)
    {
      _createOpenDataSourceViewModel = createOpenDataSourceViewModel;
      _createDataEditingViewModel = createDataEditingViewModel;
      _createMarkerEditingViewModel = createMarkerEditingViewModel;
    }

    public IOpenDataSourceViewModel CreateOpenDataSourceViewModelFor(IConnectionViewModel connectionViewModel, int deviceId, IMedia media)
    {
      // This is the only method that creates a DataImportContext; every other method passes on the
      // context of the step being left.
      return WithContext(_createOpenDataSourceViewModel(), new DataImportContext(connectionViewModel, deviceId, media));
    }

    public IOpenDataSourceViewModel CreateOpenDataSourceViewModelFor(IDataEditingViewModel dataEditingViewModel)
    {
      // UpdateContext runs before the context is read, so anything it writes into the context is
      // seen by the new step.
      dataEditingViewModel.UpdateContext();
      
      return WithContext(_createOpenDataSourceViewModel(), dataEditingViewModel.DataImportContext);
    }

    public IDataEditingViewModel CreateDataEditingViewModelFor(IOpenDataSourceViewModel openDataSourceViewModel)
    {
      // Unlike the other transitions, this one makes no UpdateContext call: the open-data-source
      // step's context is passed on as it is.
      return WithContext(_createDataEditingViewModel(), openDataSourceViewModel.DataImportContext);
    }

    public IDataEditingViewModel CreateDataEditingViewModelFor(IMarkerEditingViewModel markerEditingViewModel)
    {
      markerEditingViewModel.UpdateContext();

      return WithContext(_createDataEditingViewModel(), markerEditingViewModel.DataImportContext);
    }

    public IMarkerEditingViewModel CreateMarkerEditingViewModelFor(IDataEditingViewModel dataEditingViewModel)
    {
      dataEditingViewModel.UpdateContext();

      var markerEditingViewModel = _createMarkerEditingViewModel();

      markerEditingViewModel.Columns.Columns.AddRange(dataEditingViewModel.Columns.Columns);
      // Cast throws InvalidCastException during enumeration if any element of RowsViewModel is not
      // a DataRow.
      markerEditingViewModel.Rows.AddRange(dataEditingViewModel.RowsViewModel.Cast<DataRow>());

      WithContext(markerEditingViewModel, dataEditingViewModel.DataImportContext);

      return markerEditingViewModel;
    }

    /// <summary>
    /// Sets the context and returns the same instance, so a caller can create, attach the context
    /// and return in one expression.
    /// </summary>
    private static T WithContext<T>(T stepViewModel, IDataImportContext dataImportContext) where T : IDataImportStepViewModel
    {
      stepViewModel.DataImportContext = dataImportContext;
      return stepViewModel;
    }
  }
}
