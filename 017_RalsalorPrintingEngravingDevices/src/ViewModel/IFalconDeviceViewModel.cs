using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.EngravingDevices.ViewModel
{
    /// <summary>
    /// Live state of one Falcon engraver as shown in the UI.
    /// </summary>
    public interface IFalconDeviceViewModel : IDeviceViewModel
    {
    }
}
