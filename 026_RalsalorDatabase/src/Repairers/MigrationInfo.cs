/*
 * Carries two flags: whether a migration is needed and whether it needs confirmation.
 */
using Ralsalor.Domain.Interfaces.Models;

namespace Ralsalor.Database.Repairers
{
    public class MigrationInfo : IMigrationInfo
    {
        public bool IsMigrationNeeded { get; set; }
        public bool IsConfirmationNeeded { get; set; }
    }
}
