/*
 * Takes stored template content text and returns it as a repaired string.
 */
using Prism.Logging;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface IUserDataImportTemplateRepairService
    {
        string Repair(string content);
    }
}
