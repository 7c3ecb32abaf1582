/*
 * Hands a connection to the first connector, in array order, whose IsSupported accepts it. It
 * returns that connector's result, or null when no connector matches.
 */
using System.Linq;
using Ralsalor.DataImport.ViewModels.Context;

namespace Ralsalor.DataImport.Service
{
	public class DataSourceReader : IDataSourceReader
	{
		private readonly IDataSourceConnector[] _connectors;

		public DataSourceReader(IDataSourceConnector[] connectors)
		{
			_connectors = connectors;
		}

		public DataResult Process(IConnectionViewModel connection)
		{
			return _connectors
				.FirstOrDefault(e => e.IsSupported(connection))
				?.Process(connection);
		}
	}
}
