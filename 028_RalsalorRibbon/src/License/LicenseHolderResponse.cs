namespace Ralsalor.Ribbon.License
{
    /// <summary>
    /// Answer of the licence server to a request for the holder of a licence.
    /// </summary>
    public class LicenseHolderResponse
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public RegistrationInfo LicenseHolder { get; set; }
    }
}
