using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Ralsalor.Core.Properties;

namespace Ralsalor.Authorization
{
    public class LoopbackHttpListener : ILoopbackHttpListener, IDisposable
    {
	    private readonly HttpListener _httpListener;
		private readonly string ResponseSuccess = ResponseContentVariables.ResponseSuccessStart 
		                                          + Resources.AuthorizationSuccessBrowserContent 
		                                          + ResponseContentVariables.ResponseSuccessEnd;

		private readonly string ResponseFailure = ResponseContentVariables.ResponseFailureStart
												  + Resources.AuthorizationFailedBrowserContent
												  + ResponseContentVariables.ResponseFailureEnd;

		public LoopbackHttpListener(int port, ILogger<LoopbackHttpListener> logger)
		{
			try
			{
				_httpListener = new HttpListener();
				_httpListener.Prefixes.Add(String.Format("http://127.0.0.1:{0}/", port));
				_httpListener.Start();
			}
			catch (Exception e)
			{
				logger.LogError(e, "Failed to start http listener on port {Port}", port);
			}
		}

	    public void Dispose()
	    {
		    Dispose(true);
		    GC.SuppressFinalize(this);
	    }

	    protected virtual void Dispose(bool disposing)
	    {
		    // Stopping runs on a background task 500 ms later, so Dispose returns at once while
		    // the response write started by GetResultAsync may still be in progress.
		    Task.Run(async () =>
		    {
			    await Task.Delay(500);
			    StopListener();
				_httpListener?.Close();
		    });
		}

	    public async Task<string> GetResultAsync(CancellationToken cancellationToken)
	    {
		    cancellationToken.Register(StopListener);

		    var context = await _httpListener.GetContextAsync();
		    // The first 12 characters of the raw URL are dropped and the rest is returned
		    // unchanged; for example, a 20-character path yields its last 8 characters.
		    var response = context.Request.RawUrl.Substring(12);
		    SetSuccessResponse(context);
		    return response;
		}

	    private void SetSuccessResponse(HttpListenerContext context)
	    {
		    var output = context.Response.OutputStream;

		    try
		    {
			    context.Response.StatusCode = (int) HttpStatusCode.OK;
			    context.Response.ContentType = "text/html";
				byte[] buffer = Encoding.UTF8.GetBytes(ResponseSuccess);
				WriteToStream(output, buffer);
			}
		    catch
		    {
			    context.Response.StatusCode = (int) HttpStatusCode.BadRequest;
			    context.Response.ContentType = "text/html";
			    byte[] buffer = Encoding.UTF8.GetBytes(ResponseFailure);
			    WriteToStream(output, buffer);
		    }
	    }

	    private static void WriteToStream(Stream output, byte[] buffer)
	    {
			output.WriteAsync(buffer, 0, buffer.Length).ContinueWith(_ =>
			{
				output.Close();
			});
	    }

	    private void StopListener()
	    {
		    if (_httpListener == null)
		    {
				return;
		    }

		    if (!_httpListener.IsListening)
		    {
				return;
		    }

			try
		    {
			    _httpListener.Stop();
		    }
			catch (Exception)
		    {
		    }
		}
    }
}
