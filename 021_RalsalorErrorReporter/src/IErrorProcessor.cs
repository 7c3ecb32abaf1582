/*
 * Contract for handling an exception raised in an application domain, optionally sending it to a
 * server.
 */
using System;

namespace Ralsalor.ErrorReporter
{
	[CLSCompliant(false)]
	public interface IErrorProcessor
	{
		void Process(_AppDomain domain, Exception exception);

		void Process(_AppDomain domain, Exception exception, bool sendToServer);
	}
}
