/*
 * Claims a start argument that is not a link with the RalsalorProtocol prefix and names an
 * existing file. It then publishes that path as SqliteConnectionData on ProjectOpenedEvent, for
 * the subscribers that open projects.
 */
using System;
using System.Threading.Tasks;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// Opens the project file the program was started with (a .pmark file opened from the file
    /// manager).
    /// </summary>
    public class ProjectFileRunHandler : RunHandler, IRunHandler
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IFileWrapper _fileWrapper;

        public ProjectFileRunHandler(IEventAggregator eventAggregator, IFileWrapper fileWrapper)
        {
            _eventAggregator = eventAggregator;
            _fileWrapper = fileWrapper;
        }

        public bool IsSupported(string args)
        {
            // The prefix test ignores case and runs first, so link arguments never reach the file
            // system check. A null argument throws here.
            return !args.StartsWith(RalsalorProtocol, StringComparison.OrdinalIgnoreCase) && _fileWrapper.Exists(args);
        }

        public Task Handle(string args)
        {
            _eventAggregator.GetEvent<ProjectOpenedEvent>().Publish(new SqliteConnectionData(args));
            return Task.CompletedTask;
        }
    }
}
