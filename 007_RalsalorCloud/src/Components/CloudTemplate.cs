/*
 * A template holds an ordered list of cells, each read through the settings converter by its type
 * code.
 */
using System.Collections.Generic;
using Ralsalor.Cloud.Components.Settings;

namespace Ralsalor.Cloud.Components
{
  public class CloudTemplate
  {
    public CloudTemplate()
    {
      Content = new List<ICloudSettings>();
    }

    public int Id { get; set; }

    public IList<ICloudSettings> Content { get; set; }
  }
}
