/*
 * Maps MediaType with a native id, a code and a continuity flag, plus its marking mode, picture,
 * translations and dimensions.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaTypeMap : ClassMap<MediaType>
    {
        public MediaTypeMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IMediaType>();

            Map(x => x.Code);
            Map(x => x.IsContinous);

            References(x => x.MarkingMode).Class(typeof (MarkingMode)).Cascade.Persist();
            References(x => x.Picture).Class(typeof (Picture)).Cascade.All();
            // AllDeleteOrphan also deletes a translation once it is removed from this collection,
            // not only when the type is deleted.
            HasMany<MediaTypeTranslation>(x => x.Translations).Cascade.AllDeleteOrphan();
            // Inverse leaves the foreign key to the dimension side, so each dimension's own link
            // must be set for the row to be related.
            HasMany<MediaDimension>(x => x.Dimensions).Inverse().Cascade.Persist();
        }
    }
}
