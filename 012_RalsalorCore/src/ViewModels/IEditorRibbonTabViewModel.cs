namespace Ralsalor.Core.ViewModels
{
    /// <summary>
    /// Ribbon tab shown in the contextual group of one printer.
    /// </summary>
    public interface IEditorRibbonTabViewModel : IRibbonTabViewModel
    {
    }
}
