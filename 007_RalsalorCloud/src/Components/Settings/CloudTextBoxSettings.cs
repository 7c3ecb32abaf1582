/*
 * Text box cell, type code 2 and the converter's fallback for unknown codes, with font and style
 * values and a text source read through the data-source converter.
 */
using Ralsalor.Cloud.Components.DataSources;

namespace Ralsalor.Cloud.Components.Settings
{
  public class CloudTextBoxSettings : CloudGridSettings
  {
    public override CloudSettingsType Type => CloudSettingsType.TextBox;

    public string FontFamily { get; set; }

    public decimal FontSize { get; set; }

    public int FontWidth { get; set; }
    
    public int Spacing { get; set; }

    public int MarginMode { get; set; }

    public int Bold { get; set; }

    public int Italic { get; set; }

    public int Underline { get; set; }

    public ICloudDataSource DataSource { get; set; }
  }
}
