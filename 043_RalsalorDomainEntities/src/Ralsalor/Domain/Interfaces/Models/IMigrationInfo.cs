/*
 * Two flags: whether a migration is needed, and whether it needs confirmation.
 */
namespace Ralsalor.Domain.Interfaces.Models
{
    public interface IMigrationInfo
    {
        bool IsMigrationNeeded { get; set; }
        bool IsConfirmationNeeded { get; set; }
    }
}
