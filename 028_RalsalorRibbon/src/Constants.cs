namespace Ralsalor.Ribbon
{
    /// <summary>
    /// Values shared by the ribbon's view models.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Assembly of the program whose pack URIs hold the ribbon's device images.
        /// </summary>
        public const string ApplicationName = "Ralsalor.CompositePresentation";

        /// <summary>
        /// Joins the cells of the media selection columns into one media description, as the
        /// mapping step and the project factory read it.
        /// </summary>
        public const string MultipleMediaIdSeparator = "|";
    }
}
