/*
 * Supplies the T2000 font sizes to the shared validation logic through the FontSizes override.
 */
using Ralsalor.Printing.TSeriesDevices.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.T2000.DataImport
{
    public class T2000RalsalorValidationService : RalsalorValidationService, IT2000RalsalorValidationService
    {
        #region Fields

        /// <summary>
        /// Static, so all instances return the same array.
        /// </summary>
        private static readonly decimal[] FontSizesValue = new[] { 1.3M, 2M, 2.6M, 3M, 4M, 6M};

        #endregion

        #region Properties

        protected override decimal[] FontSizes => FontSizesValue;

        #endregion
    }
}
