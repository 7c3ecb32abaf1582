/*
 * Creates a SerialPortAdapter for each port name. It wires in a port wrapper from the injected
 * delegate, the shared logger and the response factories.
 */
using Microsoft.Extensions.Logging;
using Ralsalor.Printing.EngravingDevices.Factories.Responses;
using Ralsalor.Printing.EngravingDevices.Wrappers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.EngravingDevices.Factories
{
	public sealed class SerialPortAdapterFactory : ISerialPortAdapterFactory
	{
		private readonly Func<string, ISerialPortWrapper> _createSerialPortWrapper;
		private readonly ILogger<SerialPortAdapter> _logger;
		private readonly IList<ISerialResponseFactory> _responseFactories;

		public SerialPortAdapterFactory(Func<string, ISerialPortWrapper> createSerialPortWrapper, ILogger<SerialPortAdapter> logger , IEnumerable<ISerialResponseFactory> responseFactories)
		{
			_createSerialPortWrapper = createSerialPortWrapper;
			_logger = logger;
			// Sorted once, ascending, by the Priority enum's values. OrderBy is stable, so equal
			// priorities keep their registration order, and every adapter gets this same list.
			_responseFactories = responseFactories.OrderBy(response => response.Priority).ToList();
		}

		public ISerialPortAdapter Create(string portName)
		{
			return new SerialPortAdapter(_createSerialPortWrapper(portName), _logger, _responseFactories);
		}
	}
}
