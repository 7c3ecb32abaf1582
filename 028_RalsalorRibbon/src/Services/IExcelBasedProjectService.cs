/*
 * Declares creating a temporary project from an Excel import context and returning a string.
 */
using Ralsalor.Ribbon.Models;

namespace Ralsalor.Ribbon.Services
{
    public interface IExcelBasedProjectService
    {
        string CreateTemporaryProject(IExcelFileImportContext context);
    }
}
