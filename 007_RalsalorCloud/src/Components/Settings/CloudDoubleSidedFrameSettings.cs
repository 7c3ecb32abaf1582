/*
 * Frame with a second pair of row and column size lists for the back side, type code 1; like the
 * front lists, they have no setter and start empty.
 */
using System.Collections.Generic;

namespace Ralsalor.Cloud.Components.Settings
{
  public class CloudDoubleSidedFrameSettings : CloudFrameSettings
  {
    public CloudDoubleSidedFrameSettings()
    {
      BackRows = new List<decimal>();
      BackColumns = new List<decimal>();
    }

    public override CloudSettingsType Type => CloudSettingsType.DoubleSideFrame;

    public IList<decimal> BackRows { get; }

    public IList<decimal> BackColumns { get; }
  }
}
