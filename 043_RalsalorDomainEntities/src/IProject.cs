/*
 * A named, versioned project that holds a read-only list of marking documents.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities
{
    public interface IProject
    {
        int Id { get; set; }
        string Name { get; set; }
        string Version { get; set; }

        IList<IMarkingDocument> Documents { get; }
    }
}
