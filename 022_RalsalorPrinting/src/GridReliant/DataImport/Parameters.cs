namespace Ralsalor.Printing.GridReliant.DataImport
{
    /// <summary>
    /// Column names of the sign-design marking query, as CreateDataImportQueryInfo groups them.
    /// </summary>
    public static class Parameters
    {
        public const string MarkingTextCaption = "MarkingText";
        public const string QuantityCaption = "Quantity";
        public const string AutomaticLengthCaption = "AutomaticLength";
        public const string MarkingLengthCaption = "MarkingLength";
        public const string TextDirectionCaption = "TextDirection";
        public const string MarkingWidthCaption = "MarkingWidth";
    }
}
