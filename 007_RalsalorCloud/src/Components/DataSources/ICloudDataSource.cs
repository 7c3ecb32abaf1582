/*
 * A text source is either fixed text or a sequence of parts; the attribute routes JSON reading of
 * any ICloudDataSource through the data-source converter, which picks the class from Type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Ralsalor.Cloud.Components.Converters;

namespace Ralsalor.Cloud.Components.DataSources
{
  [JsonConverter(typeof(CloudDataSourceJsonConverter))]
  public interface ICloudDataSource
  {
    CloudDataSourceType Type { get; }
  }

  public class CloudTextDataSource : ICloudDataSource
  {
    public CloudDataSourceType Type => CloudDataSourceType.Text;

    public bool IsFixed { get; set; }

    public string Text { get; set; }
  }

  public class CloudVariableDataSource : ICloudDataSource
  {
    public CloudDataSourceType Type => CloudDataSourceType.Variable;

    /// <summary>
    /// Sequence has no default, so it stays null unless the JSON supplies it.
    /// </summary>
    public IList<ICloudSequencePart> Sequence { get; set; }
  }
}
