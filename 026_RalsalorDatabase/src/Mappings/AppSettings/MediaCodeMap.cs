/*
 * Maps a media code, a generated key and a code string tied to one media.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
	public class MediaCodeMap : ClassMap<MediaCode>
	{
        public MediaCodeMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IMediaCode>();
            Map(x => x.Code);
            // Cascade.All carries saves, updates and deletes of a code on to its media.
            References(x => x.Media).Class<Media>().Cascade.All();
        }
	}
}
