/*
 * Declares an asynchronous, cancellable request yielding a token string for given
 * ExpectedDeviceClaims.
 */
using System.Threading;
using System.Threading.Tasks;

internal interface ITokenRequester
{
    Task<string> RequestTokenAsync(ExpectedDeviceClaims claims, CancellationToken cancellationToken);
}
