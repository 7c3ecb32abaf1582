/*
 * Adds a rotation flag, an integer header height and a double offset to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IItgMediaDimension : IMediaDimension
    {
        bool IsRotated { get; set; }
        int HeaderHeight { get; set; }
        double Offset { get; set; }
    }
}
