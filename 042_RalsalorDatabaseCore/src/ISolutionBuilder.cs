namespace Ralsalor.Database.Core
{
    /// <summary>
    /// Builds a solution layout on disk for a chosen root folder.
    /// </summary>
    public interface ISolutionBuilder
    {
        /// <summary>
        /// Creates a *.marksln solution file in the selected user directory.
        /// </summary>
        /// <param name="path">the path to the root directory of the solution (contains the Files and Database folders)</param>
        void CreateSolution(string path);
    }
}
