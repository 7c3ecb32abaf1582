namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Warning is 0, so a default status is a warning, not an error.
    /// </summary>
    public enum ValidationInfoStatus
    {
        Warning = 0,
        Error = 1,
        // Read by Ralsalor.NavigatorPane, which counts the infos whose status is not Ok.
        Ok = 2
    }
}
