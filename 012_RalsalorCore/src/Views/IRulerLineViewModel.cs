namespace Ralsalor.Core.Views
{
    /// <summary>
    /// One tick of the navigator ruler.
    /// </summary>
    public interface IRulerLineViewModel
    {
    }
}
