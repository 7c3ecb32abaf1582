namespace Ralsalor.Authorization.Services
{
    /// <summary>
    /// Keeps the access token and the signed-in state in memory for the lifetime of the application;
    /// the refresh token is kept in the user settings.
    /// </summary>
    public class AuthenticationServiceStorage : IAuthenticationServiceStorage
    {
        public string Token { get; set; }

        public bool IsLogged { get; set; }
    }
}
