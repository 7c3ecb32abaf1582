namespace Ralsalor.Core
{
    /// <summary>
    /// Names of the shell regions that modules place their views in.
    /// </summary>
    public static class RegionNames
    {
        public const string RibbonViewRegion = "RibbonViewRegion";

        public const string DocumentsRegion = "DocumentsRegion";
    }
}
