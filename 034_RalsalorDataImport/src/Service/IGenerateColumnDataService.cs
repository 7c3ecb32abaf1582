/*
 * Contract for previewing the values of new columns built from column parts over data rows, with
 * the count capped by a limit.
 */
using System.Collections.Generic;
using Ralsalor.DataImport.ViewModels.Steps;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.Service
{
    public interface IGenerateColumnDataService
    {
        IList<string> GeneratePreviewFor(IList<IDataEditorColumnViewModel> newColumnParts, IList<DataRow> rows, int limit);
    }
}
