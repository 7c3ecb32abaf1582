/*
 * Reads and writes the WPF system clipboard behind an interface, serialising calls through one
 * lock per instance and turning COMExceptions into logged errors. The setters swallow the failure
 * after logging, so callers get no sign that the write did not happen; GetDataObject instead
 * returns null, which callers treat as no usable clipboard content.
 */
using Microsoft.Extensions.Logging;
using System.Runtime.InteropServices;
using System.Windows;
using IDataObject = Ralsalor.Core.Services.IDataObjectWrapper;

namespace Ralsalor.Core.Services
{
    public class ClipboardWrapper : IClipboardWrapper
    {
        #region Private Members

        private readonly ILogger<ClipboardWrapper> _logger;
        /// <summary>
        /// Guards all three clipboard calls; being an instance field, it only serialises callers
        /// that share this wrapper instance.
        /// </summary>
        private readonly object _locker = new object();
        #endregion

        #region Constructors

        public ClipboardWrapper(ILogger<ClipboardWrapper> logger)
        {
            _logger = logger;
        }

        #endregion

        #region Public Methods

        public void SetText(string text)
        {
            lock (_locker)
            {
                try
                {
                    Clipboard.SetDataObject(text);
                }
                catch (COMException e)
                {
                    _logger.LogError(e, "Set clipboard text with '{text}' value failed.", text);
                }
            }
        }

        public IDataObject? GetDataObject()
        {
            lock (_locker)
            {
                try
                {
                    // The result is wrapped so that later format queries also absorb COMExceptions
                    // instead of throwing.
                    return new DataObjectWrapper(Clipboard.GetDataObject());
                }
                catch (COMException e)
                {
                    _logger.LogError(e, "Get clipboard data object failed");
                    // Null is the only failure signal here; ClipboardServiceWrapper checks for it
                    // before asking any paste service.
                    return null;
                }
            }
        }

        public void SetDataObject(object @object)
        {
            lock (_locker)
            {
                try
                {
                    Clipboard.SetDataObject(@object);
                }
                catch (COMException e)
                {
                    _logger.LogError(e, "Set clipboard data object with '{object}' value failed.", @object);
                }
            }
        }
        #endregion
    }
}
