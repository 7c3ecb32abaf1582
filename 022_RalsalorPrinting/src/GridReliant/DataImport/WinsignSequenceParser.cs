namespace Ralsalor.Printing.GridReliant.DataImport
{
    /// <summary>
    /// Marks where formatted sign-design text starts: everything from the RTF header onward goes
    /// to the RTF parser.
    /// </summary>
    public static class WinsignSequenceParser
    {
        public const string RtfPrefixStr = @"{\rtf";
    }
}
