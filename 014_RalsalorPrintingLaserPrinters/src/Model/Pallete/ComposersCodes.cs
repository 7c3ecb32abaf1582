namespace Ralsalor.Printing.LaserPrinters.Model.Pallete
{
    /// <summary>
    /// Name of the label-sheet marker list composer registration.
    /// </summary>
    public static class ComposersCodes
    {
        public const string SheetLabels = "SheetLabels";
    }
}
