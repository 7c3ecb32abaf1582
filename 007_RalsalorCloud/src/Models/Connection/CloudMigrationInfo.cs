/*
 * Carries two flags: whether a migration is needed and whether it must be confirmed first.
 */
using Ralsalor.Domain.Interfaces.Models;

namespace Ralsalor.Cloud.Models.Connection
{
    public class CloudMigrationInfo : IMigrationInfo
    {
        public bool IsMigrationNeeded { get; set; }
        public bool IsConfirmationNeeded { get; set; }
    }
}
