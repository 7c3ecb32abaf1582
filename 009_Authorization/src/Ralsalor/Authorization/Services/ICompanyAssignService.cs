/*
 * Declares a single parameterless asynchronous assignment operation that reports its outcome as a
 * boolean.
 */
using IdentityModel.OidcClient;
using Norbeza.Infrastructure.Authorization.Models;
using System.Net;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Ralsalor.Authorization.Services
{
    public interface ICompanyAssignService
    {
        Task<bool> Assign();
    }
}
