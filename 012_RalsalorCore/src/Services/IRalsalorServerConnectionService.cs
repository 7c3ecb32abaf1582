namespace Ralsalor.Core.Services
{
    /// <summary>
    /// Whether the Ralsalor server is connected.
    /// </summary>
    public interface IRalsalorServerConnectionService
    {
        bool IsServerConnected { get; }
    }
}
