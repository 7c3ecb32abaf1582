namespace Ralsalor.Printing.LaserPrinters.Model.Pallete
{
    /// <summary>
    /// Names of the laser backstage's preview (of the existing document) and summary
    /// registrations.
    /// </summary>
    public static class PrintPlan
    {
        public const string Existing = "LaserPrintPlanExisting";
        public const string Summary = "LaserPrintPlanSummary";
    }
}
