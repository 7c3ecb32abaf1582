/*
 * Stores a license id and a machine id, with the last date-time held as a long.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ILicense
    {
        int Id { get; set; }
        string LicenseId { get; set; }
        string MachineId { get; set; }
        long LastDateTime { get; set; }
    }
}
