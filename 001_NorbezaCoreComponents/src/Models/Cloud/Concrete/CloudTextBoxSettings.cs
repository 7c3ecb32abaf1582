/*
 * Text box settings built on a data source: font family and size, font width, spacing, margin
 * mode, bold, italic, underline and strikethrough styles, and an automatic font size switch,
 * reported as SettingsType.TextBox.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudTextBoxSettings : CloudComponentDataSourceSettings, Abstract.ICloudTextBoxSettings
    {
        public string FontFamily { get; set; }
        public decimal FontSize { get; set; }
        public FontWidth FontWidth { get; set; }
        public Spacing Spacing { get; set; }
        public MarginMode MarginMode { get; set; }
        public Bold Bold { get; set; }
        public Italic Italic { get; set; }
        public Underline Underline { get; set; }
        public Strikethrough Strikethrough { get; set; }
        public bool IsAutoFontSize { get; set; }

        public override SettingsType Type => SettingsType.TextBox;
    }
}
