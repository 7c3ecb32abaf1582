/*
 * Limits every derived validator to T-series printer ids; media is ignored unless an override uses
 * it.
 */
using Ralsalor.Core;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public abstract class RalsalorValidatorBase
    {
        public virtual bool CanBeUsed(int printerId, IMedia media)
        {
            return PrintersCodes.IsTSeriesPrinter(printerId);
        }
    }
}
