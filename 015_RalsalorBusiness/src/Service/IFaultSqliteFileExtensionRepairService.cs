using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;

namespace Ralsalor.Business.Service
{
    /// <summary>
    /// Repair is meant to follow a Validate call that returned FileExtensionChangeRequired.
    /// </summary>
    public interface IFaultSqliteFileExtensionRepairService
    {
        SqliteConnectionDataValidatorResult Validate(IConnectionData connectionData);
        void Repair(IConnectionData connectionData);
        /// <summary>
        /// Puts the path at the top of the recent files, once; the replaced path leaves the list.
        /// </summary>
        void AddRecentFile(string filePath, string replacedFilePath = null);
    }
}
