namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// One character of a text box as it is drawn.
    /// </summary>
    public interface ITextBoxCharViewModel
    {
        char Character { get; }
    }
}
