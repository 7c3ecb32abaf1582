/*
 * Staged builder contract for QR code settings. Each stage returns the next, fixing the order: id,
 * code type, width, height, ECI flag, UTF-8 flag, quiet zone, error correction level, invert
 * colors and auto size. Build then yields IQrCodeSettings.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Core.Builders
{
    /// <summary>
    /// Entry stage, returned by IMarkerSettingsFactory.NewQrCodeSettingsBuilder.
    /// </summary>
    public interface IQrCodeSettingsIdBuilder
    {
        IQrCodeCodeTypeBuilder WithId(Guid id);
    }

    public interface IQrCodeCodeTypeBuilder
    {
        IQrCodeSettingsBarcodeWidthBuilder WithCodeType(BarcodeType codeType);
    }

    public interface IQrCodeSettingsBarcodeWidthBuilder
    {
        IQrCodeSettingsBarcodeHeightBuilder WithBarcodeWidth(int width);
    }

    public interface IQrCodeSettingsBarcodeHeightBuilder
    {
        IQrCodeSettingsDisableEciBuilder WithBarcodeHeight(int height);
    }

    public interface IQrCodeSettingsDisableEciBuilder
    {
        IQrCodeSettingsUseUtf8Builder WithDisableEci(bool disableEci);
    }

    public interface IQrCodeSettingsUseUtf8Builder
    {
        IQrCodeSettingsQuietZoneBuilder WithUseUtf8(bool useUtf8);
    }

    public interface IQrCodeSettingsQuietZoneBuilder
    {
        IQrCodeSettingsErrorCorrectionLevelBuilder WithQuietZone(int quietZone);
    }

    public interface IQrCodeSettingsErrorCorrectionLevelBuilder
    {
        IQrCodeSettingsInvertColorsBuilder WithErrorCorrectionLevel(QrCodeErrorCorrectionLevel errorCorrectionLevel);
    }

    public interface IQrCodeSettingsInvertColorsBuilder
    {
        IQrCodeSettingsAutoSizeBuilder WithInvertColors(bool invertColors);
    }

    public interface IQrCodeSettingsAutoSizeBuilder
    {
        IQrCodeSettingsCreator WithAutoSize(bool autoSize);
    }

    /// <summary>
    /// Build is reachable only after all ten values are given, so a partly configured builder
    /// cannot produce settings through these types.
    /// </summary>
    public interface IQrCodeSettingsCreator
    {
        IQrCodeSettings Build();
    }
}
