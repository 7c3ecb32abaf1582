/*
 * Declares the moves between import steps. A connection, device id and media start the
 * open-data-source step. Data editing can go back to opening or on to marker editing, and marker
 * editing can go back to data editing.
 */
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.Factories
{
  public interface IDataImportStepsViewModelFactory
  {
    IOpenDataSourceViewModel CreateOpenDataSourceViewModelFor(
      IConnectionViewModel connectionViewModel,
      int deviceId,
      IMedia media);

    IOpenDataSourceViewModel CreateOpenDataSourceViewModelFor(
      IDataEditingViewModel dataEditingViewModel);

    IDataEditingViewModel CreateDataEditingViewModelFor(
      IOpenDataSourceViewModel openDataSourceViewModel);

    IDataEditingViewModel CreateDataEditingViewModelFor(
      IMarkerEditingViewModel markerEditingViewModel);

    IMarkerEditingViewModel CreateMarkerEditingViewModelFor(
      IDataEditingViewModel dataEditingViewModel);
  }
}
