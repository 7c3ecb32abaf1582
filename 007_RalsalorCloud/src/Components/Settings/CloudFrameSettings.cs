/*
 * Frame of a template with position, margins, options and counts of rows and columns beside lists
 * of their sizes; type code 0.
 */
using System.Collections.Generic;

namespace Ralsalor.Cloud.Components.Settings
{
  public class CloudFrameSettings : CloudSettings
  {
    /// <summary>
    /// Rows and Columns have no setter, so these lists are the only instances a frame has; code
    /// that loads a frame must add to them rather than replace them.
    /// </summary>
    public CloudFrameSettings()
    {
      Rows = new List<decimal>();
      Columns = new List<decimal>();
    }

    public override CloudSettingsType Type => CloudSettingsType.Frame;

    public int Left { get; set; }

    public decimal Width { get; set; }

    public decimal MarginTopInMm { get; set; }

    public decimal MarginLeftInMm { get; set; }

    public int FrameType { get; set; }

    public int MarginMode { get; set; }
    
    public int CutOption { get; set; }

    public int Alignment { get; set; }

    public int RowsNumber { get; set; }

    public IList<decimal> Rows { get; }

    public int ColumnsNumber { get; set; }

    public IList<decimal> Columns { get; }
  }
}
