namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Something the operator must do before a task goes on; the Id tells the kinds apart and
    /// IsDone is set once the operator has answered.
    /// </summary>
    public interface IUserAction
    {
        int Id { get; }

        bool IsDone { get; set; }
    }
}
