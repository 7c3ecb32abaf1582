/*
 * Acts as the OIDC client's browser. It opens the sign-in start URL through the interaction view
 * model, then waits on a loopback HTTP listener for the redirect that carries the response. A free
 * loopback port is picked once, at construction, and reused for every call. Each InvokeAsync
 * creates its listener on that port through the injected factory and disposes it when done.
 */
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Localization;
using Ralsalor.Core.Interaction;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;

namespace Ralsalor.Authorization
{
    public class BrowserWithDynamicPort : IBrowserWithDynamicPort, IBrowser
    {
		private readonly ILogger<BrowserWithDynamicPort> _logger;
		private readonly IInteractionViewModel _inter;
		private readonly Func<int, ILoopbackHttpListener> _createLoopbackHttpListener;

		public BrowserWithDynamicPort(IInteractionViewModel interactionViewModel,
			Func<int, ILoopbackHttpListener> createLoopbackHttpListener, ILogger<BrowserWithDynamicPort> logger)
		{
			_inter = interactionViewModel;
			_createLoopbackHttpListener = createLoopbackHttpListener;
			_logger = logger;

			// Binding to port 0 lets the OS assign a free port. The listener is stopped right
			// away, so only the port number is kept for later listeners.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Port = ((IPEndPoint) listener.LocalEndpoint).Port;
			listener.Stop();
		}

	    public int Port { get; }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
	        try
	        {
		        // Creating the listener first means it is already bound when the browser is shown
		        // below.
		        using (var httpListener = _createLoopbackHttpListener(Port))
		        {
			        _inter.ShowBrowser(options.StartUrl, String.Empty, false);
			        try
			        {
				        // Cancelling the token stops the listener, so this wait throws and ends up
				        // in the catch below as UnknownError.
				        var result = await httpListener.GetResultAsync(cancellationToken);

				        if (String.IsNullOrWhiteSpace(result))
				        {
					        return new BrowserResult
					        {
						        ResultType = BrowserResultType.UnknownError,
						        Error = Resources.InvalidResponceFromOidcProvider
					        };
				        }

				        return new BrowserResult {Response = result, ResultType = BrowserResultType.Success};
			        }
			        catch (Exception e)
			        {
				        _logger.LogError(e, "Failed to start to listen browser auth on port {Port}", Port);
				        return new BrowserResult {ResultType = BrowserResultType.UnknownError, Error = e.Message};
			        }
		        }
	        }
	        catch (Exception e)
	        {
		        _logger.LogError(e, "Failed to start loopback listener on port {Port}", Port);
		        return new BrowserResult {ResultType = BrowserResultType.UnknownError, Error = e.Message};
	        }
        }
	}
}
