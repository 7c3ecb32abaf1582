using System;
using System.Threading.Tasks;
using Prism.Events;
using Ralsalor.Core.Events;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// A ralsalor://{guid} link of the account portal asks the program to assign the signed-in user
    /// to the company (the company assign service does it once the user is signed in).
    /// </summary>
    public class CompanyAssignRunHandler : RunHandler, IRunHandler
    {
        private readonly IEventAggregator _eventAggregator;

        public CompanyAssignRunHandler(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public bool IsSupported(string args)
        {
            if (!args.StartsWith(RalsalorProtocol, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var identifier = args.Substring(RalsalorProtocol.Length).TrimEnd('/');
            return identifier.Length == GuidLength && Guid.TryParse(identifier, out _);
        }

        public Task Handle(string args)
        {
            _eventAggregator.GetEvent<AssignCompanyEvent>().Publish();
            return Task.CompletedTask;
        }
    }
}
