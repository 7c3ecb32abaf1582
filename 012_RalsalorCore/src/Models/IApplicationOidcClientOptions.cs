/*
 * Holds the client id and scope strings of the OIDC client options.
 */
namespace Ralsalor.Core.Models
{
    public interface IApplicationOidcClientOptions
    {
        string ClientId { get; }
        string Scope { get; }
    }
}
