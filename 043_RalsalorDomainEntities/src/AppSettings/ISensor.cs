/*
 * A sensor with an id and a name, referenced by media dimensions.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ISensor
    {
        int Id { get; set; }
        string Name { get; set; }
    }
}
