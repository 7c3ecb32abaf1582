/*
 * Builds the view models for the project explorer tree: one node for a project and one for each
 * marking document paired with its media. The constructor only stores the injected dependencies,
 * and the factory keeps no other state, so every call returns a fresh instance that shares the
 * same event aggregator.
 */
using Ralsalor.Business.Service.MediaDimensionDescription;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.ProjectExplorerPane.Factories
{
	public class TreeNodesFactory : ITreeNodesFactory
	{
		private readonly Prism.Events.IEventAggregator eventAggregator;
		private readonly ViewModels.IDomainResolver domainResolver;
		private readonly IMediaDimensionDescriptionBuilder[] mediaDimensionDescriptionBuilders;

		public TreeNodesFactory
		(
			Prism.Events.IEventAggregator eventAggregator,
			ViewModels.IDomainResolver domainResolver,
			IMediaDimensionDescriptionBuilder[] mediaDimensionDescriptionBuilders
		)
		{
			this.eventAggregator = eventAggregator;
			this.domainResolver = domainResolver;
			this.mediaDimensionDescriptionBuilders = mediaDimensionDescriptionBuilders;
		}

		public ViewModels.IProjectNodeViewModel CreateProjectNodeViewModel(IProject project)
		{
			return new ViewModels.ProjectNodeViewModel(project, this.eventAggregator);
		}

		public ViewModels.IMarkingDocumentNodeViewModel CreateMarkingDocumentNodeViewModel(IMarkingDocument markingDocument, IMedia media)
		{
			// Marking document nodes also receive the builder array and domain resolver, which
			// project nodes do not get.
			return new ViewModels.MarkingDocumentNodeViewModel(this.eventAggregator, markingDocument, media, this.mediaDimensionDescriptionBuilders, this.domainResolver);
		}
	}
}
