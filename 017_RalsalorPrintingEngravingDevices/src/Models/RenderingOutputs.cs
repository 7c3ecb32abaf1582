namespace Ralsalor.Printing.Models
{
    /// <summary>
    /// The outputs a markers page renderer draws for; each renderer supports one of them.
    /// </summary>
    public enum RenderingOutputs
    {
        /// <summary>
        /// The page as sent to the device: the matrix filled white under the markers.
        /// </summary>
        Printout,

        /// <summary>
        /// The page shown in the print preview, with the matrix cells outlined.
        /// </summary>
        MarkerDataPreview,

        // The names the printing service (the page to engrave) and the print preview view model
        // ask the renderers for.
        MarkerDataPrint = Printout,
        Printer = MarkerDataPreview
    }
}
