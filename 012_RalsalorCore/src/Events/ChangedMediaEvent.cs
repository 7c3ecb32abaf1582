/*
 * Pub-sub event whose payload pairs an int document id with an IMedia.
 */
using Prism.Events;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.Events
{
    /// <summary>
    /// Immutable payload; both values are fixed in the constructor and stored without checks.
    /// </summary>
    public class ChangedMediaData
    {
        public ChangedMediaData(int markingDocumentId, IMedia media)
        {
            MarkingDocumentId = markingDocumentId;
            Media = media;
        }

        public int MarkingDocumentId { get; }

        public IMedia Media { get; }
    }

    public class ChangedMediaEvent : CompositePresentationEvent<ChangedMediaData>
    {
        
    }
}
