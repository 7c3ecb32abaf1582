namespace Ralsalor.Printing.Models
{
    /// <summary>
    /// The kinds of printout a preview shows; each zoom view model supports one of them.
    /// </summary>
    public enum PrintoutTypes
    {
        /// <summary>
        /// Labels one after another on a tape (thermal printers).
        /// </summary>
        Strip,

        /// <summary>
        /// Cards laid out on pages.
        /// </summary>
        Detailed,

        /// <summary>
        /// Markers in the rows and columns of a sheet.
        /// </summary>
        Matrix,

        Epson,

        /// <summary>
        /// Label sheets from the Windows print queue (laser printers).
        /// </summary>
        Sheet
    }
}
