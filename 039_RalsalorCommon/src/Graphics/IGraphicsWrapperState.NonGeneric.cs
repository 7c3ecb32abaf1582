namespace Ralsalor.Common.Graphics
{
    /// <summary>
    /// Saved graphics state as handed out by IGraphicsWrapper.Save and taken back by Restore.
    /// </summary>
    public interface IGraphicsWrapperState
    {
    }
}
