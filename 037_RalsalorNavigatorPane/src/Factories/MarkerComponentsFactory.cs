/*
 * Turns a component settings object into a new component view model. It pattern-matches the
 * settings against the supported settings interfaces and calls the matching delegate injected at
 * construction. Each call to CreateFor invokes one delegate, so whether the returned instances are
 * new or shared depends on what those delegates return. Settings of any other type cause an
 * ArgumentException.
 */
using System;

using Norbeza.Core.Components.Models.Ralsalor.Abstract;

using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

using NampMessages = Ralsalor.NavigatorPane.Properties.Messages;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;
using IDisabledSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDisabledSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IImageSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IImageSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;


namespace Ralsalor.NavigatorPane.Factories
{
    public class MarkerComponentsFactory : IMarkerComponentsFactory
    {
        #region Fields

        private readonly Func<ITextBoxComponentViewModel> _createTextBox;

        private readonly Func<IBarcodeImageViewModel> _createBarcodeImage;
        private readonly Func<IImageComponentViewModel> _createImage;

        private readonly Func<IDisabledComponentViewModel> _createDisabled;

        private readonly Func<IBarcodeViewModel> _createBarcode;

        private readonly Func<IFrameComponentViewModel> _createFrame;

        #endregion Fields

        public MarkerComponentsFactory(
            Func<ITextBoxComponentViewModel> createTextBox,
            Func<IBarcodeImageViewModel> createBarcodeImage,
            Func<IImageComponentViewModel> createImage,
            Func<IDisabledComponentViewModel> createDisabled,
            Func<IBarcodeViewModel> createBarcode,
            Func<IFrameComponentViewModel> createFrame)
        {
            _createTextBox = createTextBox;
            _createBarcodeImage = createBarcodeImage;
            _createImage = createImage;
            _createDisabled = createDisabled;
            _createBarcode = createBarcode;
            _createFrame = createFrame;
        }


        #region IMarkerComponentsFactory Implementation

        /// <summary>
        /// The cases are tested from top to bottom, and the first match wins. A settings object
        /// that implements more than one of these interfaces is therefore built as whichever
        /// interface is listed first; for example, ITextBoxSettings beats all the others.
        /// </summary>
        public IComponentViewModel CreateFor(IComponentSettings settings)
        {
            switch (settings)
            {
                case ITextBoxSettings _:
                    return _createTextBox();

                // This guarded case must stay above the plain IBarcodeSettings case. A code type
                // listed in DeprecatedBarcodeTypes gets the barcode view model, and every other
                // code type falls through to the barcode image view model.
                case IBarcodeSettings barcode when DeprecatedBarcodeTypes.Contains(barcode.CodeType):
                    return _createBarcode();

                case IBarcodeSettings _:
                    return _createBarcodeImage();

                case IImageSettings _:
                    return _createImage();

                case IDisabledSettings _:
                    return _createDisabled();

                case IFrameSettings _:
                    return _createFrame();

                default:
                    // Type patterns never match null, so null settings also reach this branch,
                    // where settings.GetType() throws a NullReferenceException instead of the
                    // ArgumentException.
                    throw new ArgumentException($"{NampMessages.FactoryDoesntImplement} {settings.GetType().Name}");
            }
        }

        #endregion IMarkerComponentsFactory Implementation
    }
}
