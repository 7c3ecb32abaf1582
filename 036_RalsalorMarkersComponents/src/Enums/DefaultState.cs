namespace Ralsalor.Markers.Components.Enums
{
    /// <summary>
    /// Font values a new text box starts with.
    /// </summary>
    public static class DefaultState
    {
        public const string FontFamily = "RalsalorFont";

        public const string FontColor = "Black";
    }
}
