/*
 * Connector contract: IsSupported tests a connection, and Process turns it into a DataResult.
 */
using Ralsalor.DataImport.ViewModels.Context;

namespace Ralsalor.DataImport.Service
{
    public interface IDataSourceConnector
    {
        bool IsSupported(IConnectionViewModel connectionViewModel);

        DataResult Process(IConnectionViewModel connection);
    }
}
