/*
 * Nullable row range and merge count, extended by both the CSV and the Excel connection templates.
 */
using System;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface IDataConnectionTemplate
    {
        Int32? MergeRowsNumber { get; set; }

        Int32? FromRow { get; set; }

        Int32? ToRow { get; set; }
    }
}
