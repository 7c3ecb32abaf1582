using System.Collections.Generic;
using Ralsalor.DataImport.ViewModels.Steps;

namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// A column built in the editing step: its name and the parts (data columns and typed text)
    /// joined in order to make each cell.
    /// </summary>
    public class ColumnContext
    {
        public ColumnContext(string name, IList<IDataEditorColumnViewModel> format)
        {
            Name = name;
            Format = format;
        }

        public string Name { get; set; }

        public IList<IDataEditorColumnViewModel> Format { get; }
    }
}
