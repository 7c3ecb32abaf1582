/*
 * Gives the T2000 its own settings area view model, which behaves like the shared base but can be
 * resolved as IT2000RalsalorSettingsAreaViewModel and is tied to the T2000 validation service.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.TSeriesDevices.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.T2000.DataImport
{
    public class T2000RalsalorSettingsAreaViewModel : RalsalorSettingsAreaViewModel, IT2000RalsalorSettingsAreaViewModel
    {
        #region Constructors

        public T2000RalsalorSettingsAreaViewModel(IMarkerSettingsViewModelFactory markerSettingsViewModelFactory
            , IT2000RalsalorValidationService ralsalorValidationService) : base(markerSettingsViewModelFactory,
            ralsalorValidationService)
        {
        }

        #endregion
    }
}
