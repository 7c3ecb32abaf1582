using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Core.Interaction;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// Hands the argument the program was started with (a project file, or a ralsalor:// link) to
    /// the first run handler that supports it.
    /// </summary>
    public class RunArgumentsHandler : IRunArgumentsHandler
    {
        private readonly IRunHandler[] _runHandlers;
        private readonly ILoggerFacade _logger;

        public RunArgumentsHandler(IRunHandler[] runHandlers, ILoggerFacade logger)
        {
            _runHandlers = runHandlers;
            _logger = logger;
        }

        public void Handle(string args)
        {
            var runHandler = _runHandlers.FirstOrDefault(handler => handler.IsSupported(args));
            if (runHandler == null)
            {
                _logger.Warn("Unsupported run argument: " + args);
                return;
            }

            // The start does not wait for the handler; a failure is logged.
            runHandler.Handle(args).ContinueWith(
                task => _logger.Exception("Handling the run argument failed: " + args, task.Exception),
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
