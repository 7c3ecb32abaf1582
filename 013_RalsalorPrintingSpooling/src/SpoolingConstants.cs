namespace Ralsalor.Printing.Spooling
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class SpoolingConstants
    {
        public const string ModuleName = nameof(SpoolingModule);
    }
}
