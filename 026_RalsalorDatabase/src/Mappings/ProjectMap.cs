/*
 * Maps a project with a generated key, a required name and version, and its marking documents.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Database.Mappings
{
	public class ProjectMap : ClassMap<Project>
	{
        public ProjectMap()
        {
            Proxy<IProject>();
            Id(x => x.Id).GeneratedBy.Native();
            Map(x => x.Name).Not.Nullable();
            Map(x => x.Version).Not.Nullable();

            // Inverse without cascade, so documents are saved on their own and write the link
            // themselves.
            HasMany<MarkingDocument>(x => x.Documents).Inverse();
        }
	}
}
