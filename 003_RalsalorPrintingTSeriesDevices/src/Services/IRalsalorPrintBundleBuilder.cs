/*
 * Contract that turns a list of markers and the print settings into a list of RalsalorPrintBundle
 * objects.
 */
using System.Collections.Generic;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.TSeriesDevices.Model;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public interface IRalsalorPrintBundleBuilder
    {
        IList<RalsalorPrintBundle> GenerateBundle(
            IList<IMarker> markers, IPrintSettings printSettings);
    }
}
