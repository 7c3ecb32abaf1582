/*
 * Commands that change to a given media or to a given device.
 */
using Prism.Commands;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.Services
{
    public interface IChangeMediaOrPrinterCommandService
    {
        DelegateCommand<IMedia> ChangeMediaCommand { get; }
        DelegateCommand<IDevice> ChangePrinterCommand { get; }
    }
}
