namespace Ralsalor.Ribbon.License
{
    /// <summary>
    /// Answer of the licence server to a request for the current activation code of a Ralsalor ID.
    /// </summary>
    public class ActivationInfo
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public string ActivationCode { get; set; }
    }
}
