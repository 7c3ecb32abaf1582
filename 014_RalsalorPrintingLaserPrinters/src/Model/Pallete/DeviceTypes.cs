namespace Ralsalor.Printing.LaserPrinters.Model.Pallete
{
    /// <summary>
    /// Names the laser module registers its device-wide parts under, and the parts of each
    /// label-sheet media kind (Acm, Pll, Pf).
    /// </summary>
    public static class DeviceTypes
    {
        public const string Laser = "Laser";
        public const string Acm = "LaserAcm";
        public const string Pll = "LaserPll";
        public const string Pf = "LaserPf";
    }
}
