namespace Ralsalor.Printing
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class PrintingViewConstants
    {
        public const string ModuleName = nameof(PrintingModule);
    }
}
