/*
 * Declares lookups of license holder data by serial, or by Ralsalor ID plus activation code, and
 * getting or updating an activation code.
 */
using System.Threading.Tasks;

namespace Ralsalor.Ribbon.License
{
    public interface ILicenseInfoService
    {
        Task<LicenseHolderResponse> GetLicenseInfoAsync(string serial);
        Task<LicenseHolderResponse> GetLicenseInfoAsync(string ralsalorId, string activationCode);
        Task<ActivationInfo> GetActivationCodeAsync(string ralsalorId);
        void UpdateActivationCode(string actCo);
    }
}
