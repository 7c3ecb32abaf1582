/*
 * Maps a media with its dimension, color, family, optional picture, devices, translations and
 * codes.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
	public class MediaMap : ClassMap<Media>
	{
        /// <summary>
        /// Shared by Finish, MediaDimension and Color, so the schema gets one composite unique key:
        /// two media may share a dimension and color only if their finishes differ.
        /// </summary>
        private const string UniqueKeyName = "UK_MediaDimension_Media";

        public MediaMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IMedia>();
            Map(x => x.GidNumber);
            Map(x => x.HalogenFree);
            Map(x => x.IsStandard);
            Map(x => x.Finish).UniqueKey(UniqueKeyName).CustomType<ColorFinish>();
            Map(x => x.ImageName);
            // Not.LazyLoad loads the dimension together with the media instead of as a proxy.
            References(x => x.MediaDimension).Class<MediaDimension>().Not.Nullable().Not.LazyLoad().UniqueKey(UniqueKeyName);
            References(x => x.Color).Class<MediaColor>().Not.Nullable().UniqueKey(UniqueKeyName);
            References(x => x.Picture).Class<Picture>().Nullable().Cascade.All();
            References(x => x.Family).Class<MediaFamily>().Not.Nullable();

            HasManyToMany<Device>(x => x.Devices);

            HasMany<MediaTranslation>(x => x.Translations).Inverse().Cascade.AllDeleteOrphan();
            HasMany<MediaCode>(x => x.Codes).Cascade.AllDeleteOrphan();

            Map(x => x.SupportedApp).CustomType<SupportedApp>();
        }
	}
}
