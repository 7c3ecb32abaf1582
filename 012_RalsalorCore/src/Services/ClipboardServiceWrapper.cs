/*
 * Routes the application's copy, cut and paste commands to whichever registered handler says it
 * can take them. Copy and cut handlers judge support on their own, while paste handlers are asked
 * about the current clipboard content, which is read through the clipboard wrapper on every
 * CanPaste or Paste call. The Can methods only ask whether any handler fits; the action methods
 * pick the single fitting handler and do nothing when none fits. Pasting a given string into an
 * editable grid component skips the clipboard and goes to the string operation service.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Core.Services
{
    public class ClipboardServiceWrapper : IClipboardServiceWrapper
    {
        #region Private Members

        private readonly IClipboardWrapper _clipboardWrapper;
        private readonly IStandardStringOperationService _standardStringOperationService;
        private readonly IEnumerable<IClipboardPasteService> _clipboardPasteServices;
        private readonly IEnumerable<IClipboardCopyService> _clipboardCopyServices;
        private readonly IEnumerable<IClipboardCutService> _clipboardCutServices;

        #endregion

        #region Constructors

        public ClipboardServiceWrapper(
            IClipboardWrapper clipboardWrapper,
            IStandardStringOperationService standardStringOperationService,
            IEnumerable<IClipboardCopyService> clipboardCopyServices,
            IEnumerable<IClipboardCutService> clipboardCutServices,
            IEnumerable<IClipboardPasteService> clipboardPasteServices)
        {
            _clipboardWrapper = clipboardWrapper;
            _standardStringOperationService = standardStringOperationService;
            _clipboardPasteServices = clipboardPasteServices;
            _clipboardCopyServices = clipboardCopyServices;
            _clipboardCutServices = clipboardCutServices;
        }
        #endregion

        #region Public Methods

        public bool CanCopy() => _clipboardCopyServices.Any(service => service.IsSupported());

        /// <summary>
        /// SingleOrDefault throws if two copy services both report support, so at most one may be
        /// supported at a time; with none, the null-conditional makes this a no-op.
        /// </summary>
        public void Copy() => _clipboardCopyServices.SingleOrDefault(service => service.IsSupported())?.Copy();

        public bool CanPaste()
        {
            var dataObject = _clipboardWrapper.GetDataObject();
            // A null data object means reading the clipboard failed, so paste is reported
            // unavailable without asking any service.
            return dataObject != null && _clipboardPasteServices.Any(service => service.IsSupported(dataObject));
        }

        public void Paste()
        {
            var dataObject = _clipboardWrapper.GetDataObject();
            if (dataObject == null)
            {
                return;
            }

            // The same data object is given to the support check and to Paste, so the handler
            // pastes exactly the content it was judged on; as with Copy, two matching handlers
            // make SingleOrDefault throw.
            _clipboardPasteServices.SingleOrDefault(service => service.IsSupported(dataObject))?.Paste(dataObject);
        }

        public void Paste(IEditableGridComponentViewModel component, string text) => _standardStringOperationService.PasteText(component, text);

        public bool CanCut() => _clipboardCutServices.Any(service => service.IsSupported());

        public void Cut() => _clipboardCutServices.SingleOrDefault(service => service.IsSupported())?.Cut();
        #endregion
    }
}
