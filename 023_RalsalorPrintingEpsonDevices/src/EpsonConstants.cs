namespace Ralsalor.Printing.EpsonDevices
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class EpsonConstants
    {
        public const string ModuleName = nameof(EpsonModule);
    }
}
