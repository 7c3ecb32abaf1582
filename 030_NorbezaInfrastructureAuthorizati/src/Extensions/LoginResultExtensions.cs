using IdentityModel.OidcClient;
using System.Linq;
using System.Security.Claims;

namespace Norbeza.Infrastructure.Authorization.Extensions;

public static class LoginResultExtensions
{
    /// <summary>
    /// Retrieves the value associated with a claim, based on its type. Returns a string.empty if no value 
    /// is found.
    /// </summary>
    /// 
    /// <param name="loginResult">The LoginResult object obtained upon user login</param>
    /// <param name="type">A string containing the type of claim.</param>
    /// <returns>A string containing the value of the specified claim type.</returns>
    public static string GetClaimByType(this LoginResult? loginResult, string type)
    {
        // FirstOrDefault returns the first claim when the user has more than one claim
        // of this type; a null result, user or claim list gives an empty string.
        return loginResult?.User?.Claims?.FirstOrDefault(c => c.Type == type)?.Value ?? string.Empty;
    }
}
