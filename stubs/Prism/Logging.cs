// Stand-in for Prism (Prism.Logging), written from the project's callers: 034 names the
// namespace in a using directive; the project logs through its own
// Ralsalor.Core.Interaction.ILoggerFacade.
namespace Prism.Logging
{
    /// <summary>
    /// Kind of a log entry.
    /// </summary>
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }
}
