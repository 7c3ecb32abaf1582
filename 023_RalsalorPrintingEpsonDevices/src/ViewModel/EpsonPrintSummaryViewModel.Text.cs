namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    public partial class EpsonPrintSummaryViewModel
    {
        /// <summary>
        /// Summary format; the expected material amount is the number of matrix sheets.
        /// </summary>
        private const string PrintSummaryText = "Ca. {0} sheets will be printed";
    }
}
