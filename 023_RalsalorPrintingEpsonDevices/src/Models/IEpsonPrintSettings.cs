/*
 * Holds print settings for an Epson device: a settable device view model, a read-only document
 * template and a marker list with settings, plus Rewrite, which takes another IPrintSettings.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Core.Views;
using Ralsalor.Printing.EpsonDevices.ViewModel;

namespace Ralsalor.Printing.EpsonDevices.Models
{
    public interface IEpsonPrintSettings : IPrintSettings
    {
        IEpsonDeviceViewModel Device { get; set; }

        string DocumentTemplate { get; }

        IMarkerListWithSettings MarkerListWithSettings { get; }

        void Rewrite(IPrintSettings settings);
    }
}
