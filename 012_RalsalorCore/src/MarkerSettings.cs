/*
 * Holds integer codes for three device models and for four sensor kinds numbered one to four, with
 * no logic.
 */
namespace Ralsalor.Core
{
    public static class DeviceCode
    {
        public const int T1000XL = 26;
        public const int T1000 = 25;
        public const int T2000 = 50;
    }

    public static class SensorsCodes
    {
        public const int None = 1;
        public const int Continuous = 2;
        public const int Gap = 3;
        public const int Reflection = 4;
    }
}
