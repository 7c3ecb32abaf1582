namespace Ralsalor.Printing.EngravingDevices
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class EngravingDevicesConstants
    {
        public const string ModuleName = nameof(EngravingDevicesModule);
    }
}
