/*
 * Sensor entity with an id and a name, referenced from media dimensions.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class Sensor : ISensor
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
