namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Font family name passed to the font family command; a struct so the command can take it as
    /// a nullable value, where null stands for mixed or no selection.
    /// </summary>
    public readonly struct FontFamilyArg
    {
        public FontFamilyArg(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
