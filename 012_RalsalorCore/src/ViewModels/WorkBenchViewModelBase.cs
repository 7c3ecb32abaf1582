namespace Ralsalor.Core.ViewModels
{
    /// <summary>
    /// Base of the work bench view models. The Epson hot folder and print settings services
    /// import its static members (using static); they use none, so it declares none.
    /// </summary>
    public abstract class WorkBenchViewModelBase
    {
    }
}
