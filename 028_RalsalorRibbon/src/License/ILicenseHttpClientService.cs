/*
 * Declares two asynchronous online activation requests that take a Ralsalor ID and a serial and
 * return an ActivationResponse.
 */
using System.Threading.Tasks;

namespace Ralsalor.Ribbon.License
{
    public interface ILicenseHttpClientService
    {
        Task<ActivationResponse> RequestOnlineActivationAsync(RegistrationInfo registrationInfo, string ralsalorId, string serial);
        Task<ActivationResponse> RequestOnlineAccountActivationAsync(string ralsalorId, string serial, bool tryToReauthorize);
    }
}
