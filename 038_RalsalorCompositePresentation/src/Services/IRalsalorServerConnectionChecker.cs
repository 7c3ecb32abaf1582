using System.Threading.Tasks;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// Finds out whether the Ralsalor server answers; the result is kept in IsServerConnected.
    /// </summary>
    public interface IRalsalorServerConnectionChecker
    {
        bool IsServerConnected { get; }

        Task CheckServerConnection();
    }
}
