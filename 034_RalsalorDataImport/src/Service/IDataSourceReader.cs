/*
 * Reader contract that turns a connection view model into a DataResult.
 */
using Ralsalor.DataImport.ViewModels.Context;

namespace Ralsalor.DataImport.Service
{
    public interface IDataSourceReader
    {
        DataResult Process(IConnectionViewModel connection);
    }
}
