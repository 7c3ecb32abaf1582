/*
 * Looks up print queues through a short-lived print server made by the injected factory. Each call
 * creates a server, initializes it, reads the queue or queues, and disposes it. Any failure is
 * wrapped around the original exception and handed to the error processor with the app domain. The
 * call then returns null or an empty list and does not throw.
 */
using Ralsalor.ErrorReporter;
using Ralsalor.Printing.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.Spooling.Services
{
	[CLSCompliant(false)]
	public class PrintServerWrapper : IPrintServerWrapper
	{
		private readonly IErrorProcessor _errorProcessor;

		private readonly _AppDomain _currentAppDomain;

		private readonly Func<IRalsalorPrintServer> _createPrintServer;

		public PrintServerWrapper(IErrorProcessor errorProcessor, _AppDomain appDomain, Func<IRalsalorPrintServer> createPrintServer)
		{
			_errorProcessor = errorProcessor;
			_currentAppDomain = appDomain;
			_createPrintServer = createPrintServer;
		}

		public IRalsalorPrintQueue GetPrintQueue(string queueName, string printServerName)
		{
			try
			{
				// Initializing with the given server name picks which server's queue is looked up.
				using (IRalsalorPrintServer ralsalorPrintServer = _createPrintServer())
				{
					ralsalorPrintServer.Initialize(printServerName);
					return ralsalorPrintServer.GetPrintQueue(queueName);
				}
			}
			catch (Exception e)
			{
				Exception exceptionToProcess = new Exception(fy.bpj(10883), e);
				_errorProcessor.Process(_currentAppDomain, exceptionToProcess);
				return null;
			}
		}

		public IEnumerable<IRalsalorPrintQueue> GetPrintersQueues()
		{
			try
			{
				using (IRalsalorPrintServer ralsalorPrintServer = _createPrintServer())
				{
					ralsalorPrintServer.Initialize();
					// ToList reads every queue while the server is still open, before the using
					// block disposes it.
					return ralsalorPrintServer.GetPrintQueues().ToList();
				}
			}
			catch (Exception e)
			{
				Exception exceptionToProcess = new Exception(fy.bpj(10883), e);
				_errorProcessor.Process(_currentAppDomain, exceptionToProcess);
				// An empty list, not null, lets callers enumerate the result without a null check.
				return new List<IRalsalorPrintQueue>();
			}
		}
	}
}
