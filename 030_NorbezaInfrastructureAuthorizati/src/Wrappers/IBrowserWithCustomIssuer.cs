using IdentityModel.OidcClient.Browser;

namespace Norbeza.Infrastructure.Authorization.Wrappers
{
    /// <summary>
    /// Adds an issuer address setter to the OidcClient browser contract.
    /// </summary>
    public interface IBrowserWithCustomIssuer: IBrowser
    {
        /// <summary>
        /// Set the Issuer Address
        /// </summary>
        void SetIssuerAddress(string address);
    }
}
