/*
 * Declares a factory that builds an empty template from a given marker template.
 */
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.GridReliant.Factories
{
	public interface IEmptyTemplateFactory
	{
		IMarkerTemplate CreateEmptyTemplate(IMarkerTemplate markerTemplate);
	}
}
