using System.Collections.Generic;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Core.DataImport
{
    /// <summary>
    /// Settings area that checks imported rows and returns its validation messages.
    /// </summary>
    public interface ISettingsAreaViewModel : IDataTemplateNameProvider
    {
        IList<string> Validate(IList<IDataRow> rows);
    }
}
