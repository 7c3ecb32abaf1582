/*
 * Extends the OidcClient IBrowser contract with an integer Port that implementations expose.
 */
using IdentityModel.OidcClient.Browser;

namespace Ralsalor.Authorization
{
    public interface IBrowserWithDynamicPort : IBrowser
    {
        int Port { get; }
    }
}
