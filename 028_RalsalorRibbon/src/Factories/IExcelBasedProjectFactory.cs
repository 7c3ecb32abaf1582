using Ralsalor.Domain.Entities;
using Ralsalor.Ribbon.Models;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Builds a project from a completed spreadsheet import.
    /// </summary>
    public interface IExcelBasedProjectFactory
    {
        IProject CreateFor(IExcelFileImportContext context);
    }
}
