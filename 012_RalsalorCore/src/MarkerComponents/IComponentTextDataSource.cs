/*
 * Data source contract for a text value plus an IsFixed flag.
 */
using Newtonsoft.Json;

namespace Ralsalor.Core.MarkerComponents
{
	public interface IComponentTextDataSource : IComponentDataSource
	{
		bool IsFixed { get; set; }
		string Text { get; set; }
	}
}
