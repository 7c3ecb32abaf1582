/*
 * Holds the connection data of the open project; it is null until set.
 */
using Ralsalor.Business.Model.Connection;

namespace Ralsalor.Business.Service.Connections
{
    public class ConnectionDataStorage : IConnectionDataStorage
    {
        public IConnectionData ConnectionData { get; set; }
    }
}
