/*
 * Supplies the client id, redirect URI and scope used to build OIDC client options.
 */
namespace Norbeza.Infrastructure.Authorization.Wrappers
{
    public interface IOidcClientOptionsWrapper
    {
        string ClientId { get; }

        string RedirectUri { get; }

        string Scope { get; }
    }
}
