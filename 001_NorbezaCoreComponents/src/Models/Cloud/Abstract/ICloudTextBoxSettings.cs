/*
 * Cloud text box settings: font family, decimal font size, font width, character spacing, margin
 * mode, automatic font sizing, and bold, italic, underline and strikethrough, each as a two-state
 * enum.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudTextBoxSettings : ICloudComponentDataSourceSettings
    {
        string FontFamily { get; set; }
        decimal FontSize { get; set; }
        FontWidth FontWidth { get; set; }
        Spacing Spacing { get; set; }
        MarginMode MarginMode { get; set; }
        Bold Bold { get; set; }
        Italic Italic { get; set; }
        Underline Underline { get; set; }
        Strikethrough Strikethrough { get; set; }
        bool IsAutoFontSize { get; set; }
    }
}
