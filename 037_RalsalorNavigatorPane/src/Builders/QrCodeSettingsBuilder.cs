/*
 * Fills one QrCodeSettings object through a fixed chain of stages. Each With method sets one
 * property and returns the builder itself, typed as the next stage, so the stage types keep the
 * call order from WithId to WithAutoSize. Build hands out the same object the setters wrote to,
 * not a copy. Calling a setter after Build therefore changes settings that were already returned,
 * and two Build calls on one builder return the same object.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core.Builders;

namespace Ralsalor.NavigatorPane.Builders {
    /// <summary>
    /// Staged builder of QR code settings, from the id through auto size to Build, which returns
    /// the one settings object the builder fills.
    /// </summary>
    public class QrCodeSettingsBuilder : IQrCodeSettingsBuilder, IQrCodeSettingsCreator, IQrCodeCodeTypeBuilder,
        IQrCodeSettingsBarcodeWidthBuilder, IQrCodeSettingsBarcodeHeightBuilder, IQrCodeSettingsDisableEciBuilder,
        IQrCodeSettingsUseUtf8Builder, IQrCodeSettingsQuietZoneBuilder, IQrCodeSettingsErrorCorrectionLevelBuilder,
        IQrCodeSettingsInvertColorsBuilder, IQrCodeSettingsAutoSizeBuilder {
        /// <summary>
        /// Created once with the builder; it is never replaced, so each settings object needs its
        /// own builder.
        /// </summary>
        private readonly IQrCodeSettings _instance = new QrCodeSettings();

        /// <summary>
        /// Returns the live instance, including any properties that no setter in the chain has
        /// touched yet.
        /// </summary>
        public IQrCodeSettings Build() {
            return _instance;
        }

        /// <summary>
        /// First stage; the id set here is kept for the life of the builder.
        /// </summary>
        public IQrCodeCodeTypeBuilder WithId(Guid id) {
            _instance.Id = id;
            return this;
        }

        public IQrCodeSettingsBarcodeWidthBuilder WithCodeType(BarcodeType codeType) {
            _instance.CodeType = codeType;
            return this;
        }

        public IQrCodeSettingsBarcodeHeightBuilder WithBarcodeWidth(int width) {
            _instance.BarcodeWidth = width;
            return this;
        }

        public IQrCodeSettingsDisableEciBuilder WithBarcodeHeight(int height) {
            _instance.BarcodeHeight = height;
            return this;
        }

        public IQrCodeSettingsUseUtf8Builder WithDisableEci(bool disableEci) {
            _instance.DisableEci = disableEci;
            return this;
        }

        public IQrCodeSettingsQuietZoneBuilder WithUseUtf8(bool useUtf8) {
            _instance.UseUtf8 = useUtf8;
            return this;
        }

        public IQrCodeSettingsErrorCorrectionLevelBuilder WithQuietZone(int quietZone) {
            _instance.QuietZone = quietZone;
            return this;
        }

        public IQrCodeSettingsInvertColorsBuilder WithErrorCorrectionLevel(QrCodeErrorCorrectionLevel errorCorrectionLevel) {
            _instance.ErrorCorrectionLevel = errorCorrectionLevel;
            return this;
        }

        public IQrCodeSettingsAutoSizeBuilder WithInvertColors(bool invertColors) {
            _instance.InvertColors = invertColors;
            return this;
        }

        /// <summary>
        /// Last setter; it returns the creator stage, from which the chain goes on to Build.
        /// </summary>
        public IQrCodeSettingsCreator WithAutoSize(bool autoSize) {
            _instance.AutoSize = autoSize;
            return this;
        }
    }
}
