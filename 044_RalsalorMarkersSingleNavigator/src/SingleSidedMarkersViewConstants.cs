namespace Ralsalor.Markers.Single
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class SingleSidedMarkersViewConstants
    {
        public const string ModuleName = nameof(SingleSidedMarkersModule);
    }
}
