/*
 * Declares a readable and writable token string and a logged-in flag for implementers to hold.
 */
using Newtonsoft.Json;
using System.IO.IsolatedStorage;
using System.Security.Authentication;

namespace Ralsalor.Authorization.Services
{
    public interface IAuthenticationServiceStorage
    {
        string Token { get; set; }

        bool IsLogged { get; set; }
    }
}
