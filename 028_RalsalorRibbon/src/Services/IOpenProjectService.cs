/*
 * Declares opening a project by file name, or a directory from a starting path.
 */
namespace Ralsalor.Ribbon.Services
{
    public interface IOpenProjectService
    {
        void OpenProject(string fileName);

        void OpenDirectory(string initialDirectory);
    }
}
