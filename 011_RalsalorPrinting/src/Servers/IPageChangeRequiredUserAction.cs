namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Asks the operator to load the next sheet; page numbers are zero-based.
    /// </summary>
    public interface IPageChangeRequiredUserAction : IUserAction
    {
        int CurrentPageNumber { get; }

        int LastPageNumber { get; }

        string Content { get; }
    }
}
