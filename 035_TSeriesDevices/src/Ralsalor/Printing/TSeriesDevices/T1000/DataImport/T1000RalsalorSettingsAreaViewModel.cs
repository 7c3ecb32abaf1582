/*
 * Passes the T1000 validation service to the shared settings-area view model, so marker settings
 * edited here are checked against the T1000 rules; it adds no behaviour of its own.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.TSeriesDevices.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.T1000.DataImport
{
    public class T1000RalsalorSettingsAreaViewModel : RalsalorSettingsAreaViewModel, IT1000RalsalorSettingsAreaViewModel
    {
        public T1000RalsalorSettingsAreaViewModel(
            IMarkerSettingsViewModelFactory markerSettingsViewModelFactory,
            IT1000RalsalorValidationService ralsalorValidationService)
            : base(markerSettingsViewModelFactory, ralsalorValidationService)
        {
        }
    }
}
