/*
 * Connection over tabular data that adds whether the first row holds the column names.
 */
using Ralsalor.Core.TemplateSelectors;
using System;

namespace Ralsalor.DataImport.ViewModels.Context
{
    public interface IDataTableConnectionViewModel
        :IConnectionViewModel
    {
        Boolean IsColumnNamesInFirstRow { get; set; }
    }
}
