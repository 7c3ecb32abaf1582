namespace Norbeza.Infrastructure.Authorization.Services
{
    /// <summary>
    /// Interface that defines the structure of a provider, where providers should have an issuer and a
    /// main application URL.
    /// </summary>
    public interface IAuthorizationConfigurationProvider
    {
        /// <summary>
        /// Retrieves the issuer.
        /// </summary>
        /// <returns>A string that represents the issuer.</returns>
        string? Issuer { get; }

        /// <summary>
        /// Retrieves the main application URL
        /// </summary>
        /// <returns>A string that represents the main application URL.</returns>
        string? MainApplicationUrl { get; }
    }
}
