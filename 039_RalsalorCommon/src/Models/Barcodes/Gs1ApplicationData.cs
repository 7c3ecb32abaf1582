namespace Ralsalor.Common.Models.Barcodes
{
    /// <summary>
    /// One element of GS1 content, as listed in <see cref="Gs1Content.Data"/>.
    /// </summary>
    public class Gs1ApplicationData
    {
    }
}
