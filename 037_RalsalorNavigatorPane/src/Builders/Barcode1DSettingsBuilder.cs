/*
 * Fills in one Barcode1DSettings object through a fixed chain of steps, each With method setting
 * one property and returning the builder typed as the next step. The order is id, code type,
 * checksum display, text, width, height, checksum rendering, module size, color inversion, auto
 * size. Build hands back the object the chain has filled.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core.Builders;

namespace Ralsalor.NavigatorPane.Builders {
    /// <summary>
    /// The class implements every step interface, so the same builder object is returned at each
    /// stage of the chain.
    /// </summary>
    public class Barcode1DSettingsBuilder : IBarcode1DSettingsBuilder, IBarcode1DSettingsCreator,
        IBarcode1DSettingsIdBuilder, IBarcode1DSettingsCodeTypeBuilder, IBarcode1DSettingsShowChecksumBuilder,
        IBarcode1DSettingsShowTextBuilder, IBarcode1DSettingsBarcodeWidthBuilder,
        IBarcode1DSettingsBarcodeHeightBuilder, IBarcode1DSettingsDoNotRenderChecksumBuilder,
        IBarcode1DSettingsModuleSizeBuilder, IBarcode1DSettingsInvertColorsBuilder, IBarcode1DSettingsAutoSizeBuilder {
        /// <summary>
        /// Build returns this field itself, not a copy, so calling a With method after Build
        /// changes a settings object that was already handed out.
        /// </summary>
        private readonly IBarcode1DSettings _instance = new Barcode1DSettings();

        public IBarcode1DSettings Build() {
            return _instance;
        }

        /// <summary>
        /// WithId is the first step because it returns the code-type stage.
        /// </summary>
        public IBarcode1DSettingsCodeTypeBuilder WithId(Guid id) {
            _instance.Id = id;
            return this;
        }

        public IBarcode1DSettingsShowChecksumBuilder WithCodeType(BarcodeType codeType) {
            _instance.CodeType = codeType;
            return this;
        }

        public IBarcode1DSettingsShowTextBuilder WithShowChecksum(bool showChecksum) {
            _instance.ShowChecksum = showChecksum;
            return this;
        }

        public IBarcode1DSettingsBarcodeWidthBuilder WithShowText(bool showText) {
            _instance.ShowText = showText;
            return this;
        }

        public IBarcode1DSettingsBarcodeHeightBuilder WithBarcodeWidth(int width) {
            _instance.BarcodeWidth = width;
            return this;
        }

        public IBarcode1DSettingsDoNotRenderChecksumBuilder WithBarcodeHeight(int height) {
            _instance.BarcodeHeight = height;
            return this;
        }

        public IBarcode1DSettingsModuleSizeBuilder WithDoNotRenderChecksum(bool doNotRenderChecksum) {
            _instance.DoNotRenderChecksum = doNotRenderChecksum;
            return this;
        }

        public IBarcode1DSettingsInvertColorsBuilder WithModuleSize(int moduleSize) {
            _instance.ModuleSize = moduleSize;
            return this;
        }

        public IBarcode1DSettingsAutoSizeBuilder WithInvertColors(bool invertColors) {
            _instance.InvertColors = invertColors;
            return this;
        }

        /// <summary>
        /// WithAutoSize is the last step and returns the creator stage instead of another setter
        /// stage.
        /// </summary>
        public IBarcode1DSettingsCreator WithAutoSize(bool autoSize) {
            _instance.AutoSize = autoSize;
            return this;
        }
    }
}
