namespace Ralsalor.DataImport.ViewModels.Steps
{
    /// <summary>
    /// One padding side offered for a column part: the label shown and whether it pads on the
    /// left.
    /// </summary>
    public class PaddingDirection
    {
        public PaddingDirection(string name, bool value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public bool Value { get; }
    }
}
