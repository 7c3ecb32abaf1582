/*
 * Gives the shared validation logic the four T1000 font sizes; everything else comes from the base
 * class.
 */
using Ralsalor.Printing.TSeriesDevices.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.T1000.DataImport
{
    public class T1000RalsalorValidationService : RalsalorValidationService, IT1000RalsalorValidationService
    {
        private static readonly decimal[] _fontSizes = new decimal[] { 1.3m, 2, 3, 6 };

        protected override decimal[] FontSizes => _fontSizes;
    }
}
