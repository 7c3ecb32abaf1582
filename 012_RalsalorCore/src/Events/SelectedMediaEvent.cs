/*
 * Pub-sub event whose payload is an IMedia.
 */
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.Events
{
    public class SelectedMediaEvent : CompositePresentationEvent<IMedia>
    {
    }
}
