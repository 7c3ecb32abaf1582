namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Asks the operator to load the media of the named document before it prints.
    /// </summary>
    public interface IChangingMediaRequiredUserAction : IUserAction
    {
        int MediaId { get; }

        string DocumentName { get; }
    }
}
