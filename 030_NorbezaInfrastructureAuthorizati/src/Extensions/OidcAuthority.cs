/*
 * Turns an issuer address into a canonical authority string and rejects anything but a plain
 * absolute HTTPS URL.
 */
using System;

namespace Norbeza.Infrastructure.Authorization.Extensions
{
    public static class OidcAuthority
    {
        public static string Normalize(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                throw new ArgumentException("An issuer address is required.", nameof(address));
            }

            var candidate = address.Trim();

            // An address without a scheme is taken as HTTPS, while one with another scheme, such
            // as http, keeps it and fails the scheme check below.
            if (!candidate.Contains("://"))
            {
                candidate = $"https://{candidate}";
            }

            if (!Uri.TryCreate(candidate, UriKind.Absolute, out var uri) ||
                uri.Scheme != Uri.UriSchemeHttps ||
                !string.IsNullOrEmpty(uri.UserInfo) ||
                !string.IsNullOrEmpty(uri.Query) ||
                !string.IsNullOrEmpty(uri.Fragment))
            {
                throw new ArgumentException("The issuer must be an absolute HTTPS URL without credentials, query, or fragment.", nameof(address));
            }

            // The trailing slash is trimmed from the text, so "host/" and "host" give one string
            // and match in the caller's cache check.
            return candidate.TrimEnd('/');
        }
    }
}
