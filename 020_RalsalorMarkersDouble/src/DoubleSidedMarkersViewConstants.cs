namespace Ralsalor.Markers.Double
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class DoubleSidedMarkersViewConstants
    {
        public const string ModuleName = nameof(DoubleSidedMarkersModule);
    }
}
