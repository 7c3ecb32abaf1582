namespace Ralsalor.Ribbon.License
{
    /// <summary>
    /// Answer of the licence server to an activation request: the activation code, or the reason
    /// of the refusal.
    /// </summary>
    public class ActivationResponse
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public string ActivationCode { get; set; }
    }
}
