/*
 * Exposes three fixed integer device codes as static read-only properties.
 */
namespace Ralsalor.Printers.TSeries
{
    public static class DeviceCode
    {
        public static int T1000XL { get; } = 26;
        public static int T1000 { get; } = 25;
        public static int T2000 { get; } = 50;
    }
}
