/*
 * Supplies the shared print bundle builder with a MaxMarkerCopies value of 200 for the T2000.
 */
using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    public class T2000PrintBundleBuilder : RalsalorPrintBundleBuilder, IT2000PrintBundleBuilder
    {
        #region Properties

        protected override int MaxMarkerCopies => 200;

        #endregion
    }
}
