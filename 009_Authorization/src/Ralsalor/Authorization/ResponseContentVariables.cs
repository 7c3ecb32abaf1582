namespace Ralsalor.Authorization
{
    /// <summary>
    /// HTML page around the localized text that LoopbackHttpListener shows in the browser after the
    /// sign-in redirect.
    /// </summary>
    public static class ResponseContentVariables
    {
        public const string ResponseSuccessStart = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Ralsalor</title></head><body><p>";
        public const string ResponseSuccessEnd = "</p></body></html>";
        public const string ResponseFailureStart = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Ralsalor</title></head><body><p style=\"color:#c00\">";
        public const string ResponseFailureEnd = "</p></body></html>";
    }
}
