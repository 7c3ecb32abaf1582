namespace Ralsalor.Printing.LaserPrinters.Model.Pallete
{
    /// <summary>
    /// Name of the laser print connector registration.
    /// </summary>
    public static class PrintTechnologies
    {
        public const string LaserPrinter = "LaserPrinter";
    }
}
