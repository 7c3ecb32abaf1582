namespace Ralsalor.Printing.GridReliant
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class GridReliantConstants
    {
        public const string ModuleName = nameof(GridReliantModule);
    }
}
