/*
 * Stores a license id and a machine id, with a last date-time held as a long.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class License:ILicense
    {
        public int Id { get; set; }
        public string LicenseId { get; set; }
        public string MachineId { get; set; }
        public long LastDateTime { get; set; }
    }
}
