/*
 * Project grouping marking documents under a name and a version string; the document list is
 * created empty and can only be filled in place.
 */
namespace Ralsalor.Domain.Entities
{
    using System.Collections.Generic;
    public class Project : IProject
    {
        #region Constructors

        public Project()
        {
            Documents = new List<IMarkingDocument>();
        }

        #endregion Constructors

        #region Properties

        public int Id { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }

        public IList<IMarkingDocument> Documents { get; }

        #endregion Properties
    }
}
