/*
 * Registers the navigator pane's types with the Prism container and then starts its document
 * handling. Prism calls RegisterTypes first and OnInitialized later, so each registration only
 * maps an interface to a type, and nothing is built until something resolves it. Register gives a
 * new instance on every resolve, and RegisterSingleton hands every resolver one shared instance.
 * Named registrations let several types share one interface, and the factory registration lets one
 * instance serve two interfaces. RegisterTypes ends by publishing ModuleRegisteredEvent, and
 * OnInitialized resolves DocumentsRegionController.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Business.Command;
using Ralsalor.Business.Service;
using Ralsalor.Business.Views;
using Ralsalor.Core.Builders;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Markers.Components.ViewModels;
using Ralsalor.NavigatorPane.Builders;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.Controller;
using Ralsalor.NavigatorPane.Facades;
using Ralsalor.NavigatorPane.Factories;
using Ralsalor.NavigatorPane.Service;
using Ralsalor.NavigatorPane.ViewModels;
using Ralsalor.NavigatorPane.Views;

namespace Ralsalor.NavigatorPane
{
    /// <summary>
    /// Prism module of the navigator pane: the navigator of the opened document with its markers,
    /// the component view models of Ralsalor.Markers.Components, the editing services behind the
    /// ribbon and their undoable commands. Services that follow events and keep the current
    /// navigator or focus are single instances; view models, views and commands are new on each
    /// resolve. When the modules are initialized the documents region controller starts to show a
    /// navigator for the selected document.
    /// </summary>
    public class NavigatorPaneModule : IModule
    {
        /// <summary>
        /// Injected into the constructor and used only to publish ModuleRegisteredEvent once the
        /// registrations are made.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        public NavigatorPaneModule(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Registrations are lazy: nothing here builds an instance, so their order among themselves
        /// does not matter. Only the publish at the end depends on coming after them.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Navigator, its parts and views.
            containerRegistry.Register<INavigatorViewModelCore, NavigatorViewModel>();
            containerRegistry.Register<IRulerViewModel, RulerViewModel>();
            containerRegistry.Register<IMarkersErrorFilteringViewModel, MarkersErrorFilteringViewModel>();
            containerRegistry.Register<IMarkerSearchComponentViewModel, MarkerSearchComponentViewModel>();
            containerRegistry.Register<INavigatorViewModelsFacade, NavigatorViewModelsFacade>();
            containerRegistry.Register<INavigatorCommandsFacade, NavigatorCommandsFacade>();
            containerRegistry.Register<INavigatorView, NavigatorView>();
            // A new controller for each resolve, since MarkerController keeps one marker's view
            // model, its view and its disposed flag.
            containerRegistry.Register<IMarkerController, MarkerController>();
            containerRegistry.Register<IAdvancedSequenceViewModel, AdvancedSequenceViewModel>();
            containerRegistry.Register<IAdvancedSequenceDialogView, AdvancedSequenceDialog>();
            containerRegistry.Register<IMarkerInversionSettingsDialogViewModel, MarkerInversionSettingsDialogViewModel>();
            containerRegistry.Register<IMarkerInversionSettingsDialogView, MarkerInversionSettingsDialog>();
            containerRegistry.RegisterSingleton<IDocumentRegionService, DocumentRegionService>();
            // Registered by its concrete type, so OnInitialized resolves the class itself. As a
            // singleton, the instance made there is the one every later resolve returns.
            containerRegistry.RegisterSingleton<DocumentsRegionController>();

            // Component view models (Ralsalor.Markers.Components); the frame's front and back
            // sides are geometry view models.
            containerRegistry.Register<ITextBoxComponentViewModel, TextBoxComponentViewModel>();
            containerRegistry.Register<IBarcodeImageViewModel, BarcodeImageViewModel>();
            // Barcode2DViewModel serves both IBarcodeViewModel and, below, IBarcode2DViewModel.
            // Both are transient registrations, so the two interfaces never hand out the same
            // instance.
            containerRegistry.Register<IBarcodeViewModel, Barcode2DViewModel>();
            containerRegistry.Register<IBarcode1DViewModel, Barcode1DViewModel>();
            containerRegistry.Register<IBarcode2DViewModel, Barcode2DViewModel>();
            containerRegistry.Register<IImageComponentViewModel, ImageComponentViewModel>();
            containerRegistry.Register<IDisabledComponentViewModel, DisabledComponentViewModel>();
            containerRegistry.Register<IFrameComponentViewModel, FrameComponentViewModel>();
            containerRegistry.Register<IGeometryComponentViewModel, GeometryComponentViewModel>();

            // Factories and settings builders.
            containerRegistry.Register<IMarkerViewModelFactory, MarkerViewModelFactory>();
            // A new controller factory on each resolve; PasteCommand uses it to make one
            // controller per pasted marker.
            containerRegistry.Register<IMarkerControllerFactory, MarkerControllerFactory>();
            containerRegistry.Register<IMarkerComponentsFactory, MarkerComponentsFactory>();
            containerRegistry.Register<IMarkerSettingsFactory, MarkerSettingsFactory>();
            containerRegistry.Register<IMarkersClipboardFactory, MarkersClipboardFactory>();
            containerRegistry.Register<ISequenceMarkerControllerFactory, SequenceMarkerControllerFactory>();
            containerRegistry.Register<ISequenceSelectorMarkerFactory, SequenceSelectorMarkerFactory>();
            containerRegistry.Register<ITextBoxSettingsBuilder, TextBoxSettingsBuilder>();
            containerRegistry.Register<IBarcode1DSettingsBuilder, Barcode1DSettingsBuilder>();
            containerRegistry.Register<IQrCodeSettingsBuilder, QrCodeSettingsBuilder>();

            // Stateless services.
            containerRegistry.RegisterSingleton<INavigatorManagementService, NavigatorManagementService>();
            containerRegistry.RegisterSingleton<IValidationService, ValidationService>();
            containerRegistry.RegisterSingleton<IComponentSettingsService, ComponentSettingsService>();
            containerRegistry.RegisterSingleton<IUpdateTemplateService, UpdateTemplateService>();
            containerRegistry.RegisterSingleton<ITemplateLengthService, TemplateLengthService>();
            containerRegistry.RegisterSingleton<ISequenceGeneratorService, SequenceGeneratorService>();
            containerRegistry.RegisterSingleton<IVariableSequenceExpressionEvaluator, VariableSequenceExpressionEvaluator>();
            // One inversion service serves all InverseMarkerCommand instances; each command passes
            // its own indicator, occurrence and option with every call.
            containerRegistry.RegisterSingleton<ITextViewModelInversionService, TextViewModelInversionService>();
            containerRegistry.RegisterSingleton<IContentInversionMarkerControllerValidationService, ContentInversionMarkerControllerValidationService>();
            containerRegistry.RegisterSingleton<IDocumentVersionCheckerService, DocumentVersionCheckerService>();

            // Services that follow the navigator, the selection and the focus.
            containerRegistry.RegisterSingleton<IAddRemoveMarkerService, AddRemoveMarkerService>();
            containerRegistry.RegisterSingleton<IMarkerFontGroupService, MarkerFontGroupService>();
            containerRegistry.RegisterSingleton<IMarkerFormattingGroupService, MarkerFormattingGroupService>();
            containerRegistry.RegisterSingleton<IMarkerLengthAndMarginGroupService, MarkerLengthAndMarginGroupService>();
            containerRegistry.RegisterSingleton<ITextIndexGroupService, TextIndexGroupService>();
            containerRegistry.RegisterSingleton<ITextBoxFrameService, TextBoxFrameService>();
            containerRegistry.RegisterSingleton<ITemplateService, TemplateService>();
            containerRegistry.RegisterSingleton<IMarkerSearchService, MarkerSearchService>();
            containerRegistry.RegisterSingleton<IMarkerPartService, MarkerPartService>();
            containerRegistry.RegisterSingleton<IMarkerContentInverseService, MarkerContentInverseService>();
            containerRegistry.RegisterSingleton<IViewCommandsService, ViewCommandsService>();
            containerRegistry.RegisterSingleton<IChangeDocumentSettingsService, ChangeDocumentSettingsService>();
            containerRegistry.RegisterSingleton<IChangeMarkerOrientationService, ChangeMarkerOrientationService>();
            // The class is registered here under IChangeMediaOrPrinterCommandService only. The
            // following line maps IUpdateSelectedPrinterService to a resolve of this interface, so
            // both reach one instance; registering the class again would have made a second one.
            containerRegistry.RegisterSingleton<IChangeMediaOrPrinterCommandService, ChangeMediaOrPrinterServiceCommandService>();
            // The printer command updates the ribbon through the same service instance.
            containerRegistry.RegisterSingleton<IUpdateSelectedPrinterService>(c => c.Resolve<IChangeMediaOrPrinterCommandService>());

            // Clipboard: the wrapper asks every copy, cut and paste service whether it handles the
            // current focus and data, so each one is registered under its own name.
            containerRegistry.RegisterSingleton<IClipboardServiceWrapper, ClipboardServiceWrapper>();
            // The wrapper and the command service are registered without a name, so a plain
            // resolve of their interfaces returns them.
            containerRegistry.RegisterSingleton<IClipboardCommandService, ClipboardCommandService>();
            // Each name is the class name taken through nameof, so renaming a class also renames
            // its registration, and a lookup by a written string would then miss it.
            containerRegistry.RegisterSingleton<IClipboardCopyService, ClipboardMarkersCopyService>(nameof(ClipboardMarkersCopyService));
            containerRegistry.RegisterSingleton<IClipboardCopyService, ClipboardStringCopyService>(nameof(ClipboardStringCopyService));
            containerRegistry.RegisterSingleton<IClipboardCutService, ClipboardMarkersCutService>(nameof(ClipboardMarkersCutService));
            containerRegistry.RegisterSingleton<IClipboardPasteService, ClipboardMarkersPasteService>(nameof(ClipboardMarkersPasteService));
            containerRegistry.RegisterSingleton<IClipboardPasteService, ClipboardStringPasteService>(nameof(ClipboardStringPasteService));
            // Excel paste is a third IClipboardPasteService beside markers and strings, told apart
            // from them only by its name.
            containerRegistry.RegisterSingleton<IClipboardPasteService, ClipboardExcelPasteService>(nameof(ClipboardExcelPasteService));

            // Undoable commands, a new instance for each change.
            containerRegistry.Register<ITextChangedCommand, TextChangedCommand>();
            // Commands are transient because they keep per-change state: InverseMarkerCommand
            // caches its texts and PasteCommand the clipboard data it was given. One shared
            // instance would let undoing an earlier change act on a later change's data.
            containerRegistry.Register<ICreateMarkerCommand, CreateMarkerCommand>();
            // Gets a fresh controller factory and a serializer from the container;
            // SetFromClipboard supplies its data after it is resolved.
            containerRegistry.Register<IPasteCommand, PasteCommand>();
            containerRegistry.Register<IExcelPasteCommand, ExcelPasteCommand>();
            containerRegistry.Register<IAddSequenceCommand, AddSequenceCommand>();
            containerRegistry.Register<IAddAdvancedSequenceCommand, AddAdvancedSequenceCommand>();
            containerRegistry.Register<IChangeMediaCommand, ChangeMediaCommand>();
            // Built with the singleton inversion service and the event aggregator, then set up
            // through Initialize before it runs.
            containerRegistry.Register<IInverseMarkerCommand, InverseMarkerCommand>();
            containerRegistry.Register<IAddInvertedMarkersCommand, AddInvertedMarkersCommand>();
            containerRegistry.Register<IChangeMarkerOrientationCommand, ChangeMarkerOrientationCommand>();
            containerRegistry.Register<IChangeRenderingOptionCommand, ChangeRenderingOptionCommand>();

            // Published last, so listeners can resolve every type above as soon as they react.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // The returned instance is not stored: the container keeps the singleton, and this
            // resolve only makes sure it exists once the modules are initialized.
            containerProvider.Resolve<DocumentsRegionController>();
        }
    }
}
