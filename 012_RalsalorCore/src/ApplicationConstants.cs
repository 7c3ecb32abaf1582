namespace Ralsalor.Core
{
    /// <summary>
    /// Labels of the printer file versions shown after a restore.
    /// </summary>
    public static class ApplicationConstants
    {
        public const string SuperSerialNumber = "Super serial number";
        public const string CloudSerialNumber = "Cloud serial number";
        public const string LicenseSerialNumber = "License serial number";
        public const string RaisePrice = "Raise price";
    }
}
