namespace Ralsalor.Domain.Entities
{
    /// <summary>
    /// Represents a generic marker template. It is assigned to <see cref="IMarker"/> for holding the template file content for the specified marker.
    /// </summary>
    public interface IMarkerTemplate
    {
        /// <summary>
        /// One template can be referenced by several markers, so editing its content affects all of
        /// them.
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Holds the template document content
        /// </summary>
        string Content { get; set; }
    }
}
