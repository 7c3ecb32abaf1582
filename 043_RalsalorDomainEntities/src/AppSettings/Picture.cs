/*
 * Stores an image as a raw byte array with an id.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class Picture : IPicture
    {
        public int Id { get; set; }

        public byte[] Data { get; set; }
    }
}
