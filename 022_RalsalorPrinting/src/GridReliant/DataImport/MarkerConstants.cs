namespace Ralsalor.Printing.GridReliant.DataImport
{
    /// <summary>
    /// Fixed values a new sign-design import context starts with, in the form the settings area
    /// reads them: "1" is the marker count, "-1" takes the value from each component.
    /// </summary>
    public static class MarkerConstants
    {
        public const string AutomaticLength = "1";
        public const string MarkerLength = "20";
        public const string FontFamily = "Arial";
        public const string FontSize = "3";
        public const string IsBold = "-1";
    }
}
