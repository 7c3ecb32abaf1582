/*
 * Sets the T1000 limit on marker copies to 100 for the shared print bundle builder.
 */
using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    public class T1000PrintBundleBuilder : RalsalorPrintBundleBuilder, IT1000PrintBundleBuilder
    {
        protected override int MaxMarkerCopies => 100;
    }
}
