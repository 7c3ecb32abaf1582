/*
 * Declares a disposable listener whose result arrives asynchronously as a string, with
 * cancellation support.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Ralsalor.Authorization
{
    public interface ILoopbackHttpListener : IDisposable
    {
        Task<string> GetResultAsync(CancellationToken cancellationToken);
    }
}
