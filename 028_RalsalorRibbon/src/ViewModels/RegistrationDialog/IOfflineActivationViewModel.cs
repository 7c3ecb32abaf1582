/*
 * Offline activation that combines license file loading with activation. It exposes an address,
 * its link label and the Ralsalor ID with checksum.
 */
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface IOfflineActivationViewModel : ILicenseFileLoader, IActivationViewModel
    {
        string OfflineActivationAddress { get; }
        string RalsalorIdWithChecksum { get; }
        string OfflineActivationAddressLinkLabel { get; }
    }
}
