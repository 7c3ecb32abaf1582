namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// One field separator offered for CSV input: the label shown and the separator text handed
    /// to the parser.
    /// </summary>
    public class DelimiterViewModel
    {
        public DelimiterViewModel(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }
}
