/*
 * A disposable reader that returns its whole content as a DataSet.
 */
using System;
using System.Data;

namespace Ralsalor.Business.Service.DataReaders
{
    public interface IExcelDataReaderWrapper : IDisposable
    {
        DataSet AsDataSet();
    }
}
