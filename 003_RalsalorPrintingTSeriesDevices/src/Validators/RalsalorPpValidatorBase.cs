/*
 * Extends the inherited CanBeUsed so that derived validators also never apply to media whose code
 * starts with WL.
 */
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public abstract class RalsalorPpValidatorBase : RalsalorValidatorBase
    {
        public override bool CanBeUsed(int printerId, IMedia media)
        {
            return base.CanBeUsed(printerId, media) && media.Code.StartsWith(@"WL") == false;
        }
    }
}
