namespace Ralsalor.Printing.GridReliant.Services.ImageTextFactories
{
    /// <summary>
    /// The registered implementation of IFontSizeAutoFitService; see there.
    /// </summary>
    public class FontSizeAutoFitService : IFontSizeAutoFitService
    {
    }
}
