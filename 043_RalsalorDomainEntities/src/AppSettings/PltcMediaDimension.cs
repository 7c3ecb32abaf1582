namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// Adds only the IsRemovable flag to the base dimension.
    /// </summary>
    public class PltcMediaDimension : MediaDimension, IPltcMediaDimension
    {
        /// <summary>
        /// Returns true if media is removable
        /// </summary>
        public bool IsRemovable { get; set; }
    }
}
