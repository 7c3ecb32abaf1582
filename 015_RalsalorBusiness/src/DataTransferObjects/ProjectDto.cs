/*
 * Copies a project and its documents into DTOs and wires each copied document back to the new
 * project.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.DataTransferObjects
{
    public class ProjectDto : IProject
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public IList<IMarkingDocument> Documents { get; }

        public string Version { get; set; }

        public ProjectDto()
        {
            Documents = new List<IMarkingDocument>();
        }

        public ProjectDto(IProject project)
        {
            if (project != null)
            {
                Id = project.Id;
                Name = project.Name;
                Version = project.Version;

                // The object initializer runs after the MarkingDocumentDto constructor finishes,
                // so Project is assigned once the document is fully copied; a null source list
                // yields an empty one.
                Documents = project.Documents?
                    .Select(e => new MarkingDocumentDto(e) { Project = this }).ToList<IMarkingDocument>() ??
                            new List<IMarkingDocument>();
            }
        }
    }
}
