/*
 * Declares a factory that turns imported data rows into a list of markers, using a controller
 * index, a template and a settings context.
 */
using System.Collections.Generic;
using Ralsalor.Core.DataImport;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
	public interface IImportedMarkersFactory
	{
		IList<IMarker> CreateFor(int controllerIndex, string documentTemplate, bool isDocumentTemplate, IList<IDataRow> rows, IRalsalorSettingsContext context);
	}
}
