/*
 * Declares one operation that creates a solution at a given path.
 */
namespace Ralsalor.Core
{
    public interface ISolutionBuilder
    {
        void CreateSolution(string path);
    }
}
