/*
 * Maps a media color with an application-assigned key, foreground and media color codes, and a
 * standard flag.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
	public class MediaColorMap : ClassMap<MediaColor>
	{
        public MediaColorMap()
        {
            Id(x => x.Id).GeneratedBy.Assigned();
            Proxy<IMediaColor>();
            Map(x => x.ForegroundColorCode);
            Map(x => x.MediaColorCode);
            Map(x => x.IsStandard);
            // Inverse, so each media's Color reference writes the link; Persist cascades the
            // saving of new media.
            HasMany<Media>(x => x.Medias).Inverse().Cascade.Persist();
        }
	}
}
