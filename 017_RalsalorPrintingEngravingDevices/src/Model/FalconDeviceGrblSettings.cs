/*
 * Holds one mutable flag telling whether the device's GRBL controller runs in laser mode.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    public class FalconDeviceGrblSettings
    {
        private bool m_IsLaserMode;

        public bool IsLaserMode
        {
            get { return m_IsLaserMode; }
            set { m_IsLaserMode = value; }
        }
    }
}
