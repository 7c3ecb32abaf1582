/*
 * Supplies a user name and a machine name as strings.
 */
namespace Ralsalor.Business.Wrappers
{
    public interface IEnvironmentWrapper
    {
        string UserName { get; }
        string MachineName { get; }
    }
}
