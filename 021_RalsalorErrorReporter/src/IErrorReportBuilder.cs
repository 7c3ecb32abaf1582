/*
 * Contract that builds an ErrorReport from an application domain and the exception raised in it.
 */
using System;

namespace Ralsalor.ErrorReporter
{
	[CLSCompliant(false)]
	public interface IErrorReportBuilder
	{
		ErrorReport BuildErrorReportFor(_AppDomain domain, Exception exception);
	}
}
