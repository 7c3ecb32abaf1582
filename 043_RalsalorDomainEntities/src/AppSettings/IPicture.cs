/*
 * Holds a picture's raw bytes under an id.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPicture
    {
        int Id { get; set; }
        byte[] Data { get; set; }
    }
}
