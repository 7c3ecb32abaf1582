namespace Ralsalor.Ribbon
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class RibbonConstants
    {
        public const string ModuleName = nameof(RibbonModule);
    }
}
