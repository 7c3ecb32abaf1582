namespace Ralsalor.Core.Builders
{
    /// <summary>
    /// A new staged builder of text box settings; the factory hands it out at its first step.
    /// </summary>
    public interface ITextBoxSettingsBuilder : ITextBoxSettingsIdBuilder
    {
    }

    /// <summary>
    /// A new staged builder of one-dimensional barcode settings.
    /// </summary>
    public interface IBarcode1DSettingsBuilder : IBarcode1DSettingsIdBuilder
    {
    }

    /// <summary>
    /// A new staged builder of QR code settings.
    /// </summary>
    public interface IQrCodeSettingsBuilder : IQrCodeSettingsIdBuilder
    {
    }
}
