/*
 * Takes an activation code as a string and updates it.
 */
namespace Ralsalor.Business.Service
{
    public interface ILicenseFileWriter
    {
        void UpdateActivationCode(string actCodeToSend);
    }
}
