/*
 * Staged builder contract for one-dimensional barcode settings. Each interface offers a single
 * method that returns the next stage, so callers must supply all ten values in a fixed order,
 * starting with the id and ending with auto size, before Build returns IBarcode1DSettings.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Core.Builders
{
    /// <summary>
    /// Entry stage, handed out by IMarkerSettingsFactory.NewBarcode1DSettingsBuilder. These types
    /// allow no stage to be skipped or repeated.
    /// </summary>
    public interface IBarcode1DSettingsIdBuilder
    {
        IBarcode1DSettingsCodeTypeBuilder WithId(Guid id);
    }

    public interface IBarcode1DSettingsCodeTypeBuilder
    {
        IBarcode1DSettingsShowChecksumBuilder WithCodeType(BarcodeType codeType);
    }

    public interface IBarcode1DSettingsShowChecksumBuilder
    {
        IBarcode1DSettingsShowTextBuilder WithShowChecksum(bool showChecksum);
    }

    public interface IBarcode1DSettingsShowTextBuilder
    {
        IBarcode1DSettingsBarcodeWidthBuilder WithShowText(bool showText);
    }

    public interface IBarcode1DSettingsBarcodeWidthBuilder
    {
        IBarcode1DSettingsBarcodeHeightBuilder WithBarcodeWidth(int width);
    }

    public interface IBarcode1DSettingsBarcodeHeightBuilder
    {
        IBarcode1DSettingsDoNotRenderChecksumBuilder WithBarcodeHeight(int height);
    }

    public interface IBarcode1DSettingsDoNotRenderChecksumBuilder
    {
        IBarcode1DSettingsModuleSizeBuilder WithDoNotRenderChecksum(bool doNotRenderChecksum);
    }

    public interface IBarcode1DSettingsModuleSizeBuilder
    {
        IBarcode1DSettingsInvertColorsBuilder WithModuleSize(int moduleSize);
    }

    public interface IBarcode1DSettingsInvertColorsBuilder
    {
        IBarcode1DSettingsAutoSizeBuilder WithInvertColors(bool invertColors);
    }

    public interface IBarcode1DSettingsAutoSizeBuilder
    {
        IBarcode1DSettingsCreator WithAutoSize(bool autoSize);
    }

    /// <summary>
    /// Through these interfaces, Build is reachable only after WithAutoSize.
    /// </summary>
    public interface IBarcode1DSettingsCreator
    {
        IBarcode1DSettings Build();
    }
}
