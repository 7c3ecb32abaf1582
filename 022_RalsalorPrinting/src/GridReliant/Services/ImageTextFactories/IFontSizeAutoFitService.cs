namespace Ralsalor.Printing.GridReliant.Services.ImageTextFactories
{
    /// <summary>
    /// Fits text font sizes to their cells. GridReliantModule registers it; no caller in this
    /// version asks it for anything, so it declares no members.
    /// </summary>
    public interface IFontSizeAutoFitService
    {
    }
}
