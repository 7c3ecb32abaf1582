/*
 * Registers the grid-reliant printing feature with a Prism container: first two XAML resource
 * dictionaries, then services, view models, dialogs, validators, renderers and connectors for data
 * import and the properties pane. Many interfaces get several implementations told apart by a
 * registration name, so a consumer picks one by its key or takes the whole named set. Plain
 * Register entries are built anew on each resolve, while RegisterSingleton entries share one
 * instance across every consumer of the container. When every registration is in place, a
 * module-registered event is published, and the initialisation hook does no further work.
 */
using System;
using Ralsalor.Common.Services;
using Ralsalor.Printing.GridReliant.DataImport;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.PropertiesPane;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Services.CellContentGenerators;
using Ralsalor.Printing.GridReliant.View;
using Ralsalor.Printing.GridReliant.ViewModel;
using Ralsalor.Rendering.Drawing;
using Prism.Events;
using Prism.Ioc;
using Ralsalor.Business.Service;
using Ralsalor.Core.Events;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.Services.ImageTextFactories;
using Ralsalor.Printing.GridReliant.DataImport.Validators;
using Ralsalor.Printing.GridReliant.Validators;
using Ralsalor.Rendering.Drawing.Extensions;
using Prism.Modularity;
using Ralsalor.Core.Views;

namespace Ralsalor.Printing.GridReliant
{
    /// <summary>
    /// Prism calls RegisterTypes on a module before OnInitialized, so every registration below
    /// exists before initialisation runs.
    /// </summary>
    public class GridReliantModule : IModule
    {
        /// <summary>
        /// Supplied by the container; RegisterTypes adds this module's XAML resource dictionaries
        /// to it.
        /// </summary>
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;
        /// <summary>
        /// Used only to announce that this module's registration has finished.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The container supplies both arguments when it builds the module, so these two services
        /// must already be resolvable when this module loads.
        /// </summary>
        public GridReliantModule(IMergeDictionaryRegistry mergeDictionaryRegistry, IEventAggregator eventAggregator)
        {
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
            _eventAggregator = eventAggregator;
        }
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Relative pack URIs of the form /AssemblyName;component/path point at XAML compiled
            // into the Ralsalor.Printing.GridReliant assembly; moving or renaming either file or
            // the assembly breaks the lookup at runtime, not at compile time.
            _mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.Printing.GridReliant;component/Content/Style/ComponentControls.xaml", UriKind.Relative));
            _mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.Printing.GridReliant;component/src/GridReliant/View/NewDocumentTemplates.xaml", UriKind.Relative));
            // Singleton: one RenderingInfoService is shared by every consumer, whereas FontService
            // on the next line is created anew on each resolve.
            containerRegistry.RegisterSingleton<IRenderingInfoService, RenderingInfoService>();
            containerRegistry.Register<IFontService, FontService>();
            // Five barcode editor view models share one interface and are told apart only by these
            // literal keys; a consumer resolving one must pass the exact string, including the
            // space in "1D Image".
            containerRegistry.Register<IBarcodeTypeViewModel, BarcodeQrEditorViewModel>("QR");
            containerRegistry.Register<IBarcodeTypeViewModel, BarcodeDataMatrixEditorViewModel>("DataMatrix");
            containerRegistry.Register<IBarcodeTypeViewModel, BarcodePdf417EditorViewModel>("Pdf417");
            containerRegistry.Register<IBarcodeTypeViewModel, Barcode1DImageEditorViewModel>("1D Image");
            containerRegistry.Register<IBarcodeTypeViewModel, Barcode1DEditorViewModel>("1D");


            // Cell type converters are keyed the same way, by the literals Text, Image, Barcode
            // and Disabled.
            containerRegistry.Register<ICellTypeConverter, TextCellTypeConverter>("Text");
            containerRegistry.Register<ICellTypeConverter, ImageCellTypeConverter>("Image");
            containerRegistry.Register<ICellTypeConverter, BarcodeCellTypeConverter>("Barcode");
            containerRegistry.Register<ICellTypeConverter, DisabledCellTypeConverter>("Disabled");
            containerRegistry.Register<IBarcodeLoaderService, BarcodeLoaderService>();
            //EditBarcode Dialog
            containerRegistry.Register<IEditBarcodeDialogViewModel, EditBarcodeDialogViewModel>();
            // EditBarcodeDialogView's ViewModel setter keeps only an IEditBarcodeDialogViewModel,
            // so the view model handed to this view must implement that interface.
            containerRegistry.Register<IEditBarcodeDialogView, EditBarcodeDialogView>();

            containerRegistry.Register<IFileHelperService, FileHelperService>();
            containerRegistry.Register<IImageOpenService, ImageOpenService>();
            containerRegistry.Register<IImageLoaderService, ImageLoaderService>();
            //EditImageDialog
            containerRegistry.Register<IEditImageDialogViewModel, EditImageDialogViewModel>();
            containerRegistry.Register<IEditImageDialogView, EditImageDialogView>();

            //General ICellTypeLoaderService
            containerRegistry.Register<ICellTypeLoaderService, CellTypeLoaderService>();

            //EditLayout dialog
            containerRegistry.Register<IEditLayoutDialogViewModel, EditLayoutDialogViewModel>();
            containerRegistry.Register<IEditLayoutDialogView, EditLayoutDialog>();

            containerRegistry.Register<ITemplateLayoutCutGroupFactory, TemplateLayoutCutGroupFactory>();
            containerRegistry.Register<IMarkerFontGroupFactory, MarkerFontGroupFactory>();
            containerRegistry.Register<IMarkerFormatGroupFactory, MarkerFormatGroupFactory>();

            // Validators are keyed with nameof, so each key equals the class name, for example
            // "MinMarginValidator"; renaming a class changes its key for anyone resolving it by
            // string.
            containerRegistry.Register<IMarkerValidator, GridTextLengthValidator>(nameof(GridTextLengthValidator));
            containerRegistry.Register<IMarkerValidator, GridTextHeightValidator>(nameof(GridTextHeightValidator));
            containerRegistry.Register<IMarkerValidator, GridImageHeightValidator>(nameof(GridImageHeightValidator));
            containerRegistry.Register<IMarkerValidator, GridImageWidthValidator>(nameof(GridImageWidthValidator));
            containerRegistry.Register<IMarkerValidator, MinMarginValidator>(nameof(MinMarginValidator));
            containerRegistry.Register<IMarkerValidator, MinVerticalMarginValidator>(nameof(MinVerticalMarginValidator));
            containerRegistry.Register<IMarkerValidator, GridBarcodeWidthValidator>(nameof(GridBarcodeWidthValidator));
            containerRegistry.Register<IMarkerValidator, GridBarcodeHeightValidator>(nameof(GridBarcodeHeightValidator));
            containerRegistry.Register<IMarkerValidator, GridBarcodeContentLengthValidator>(nameof(GridBarcodeContentLengthValidator));
            containerRegistry.Register<IMarkerValidator, GridBarcodeTextValidator>(nameof(GridBarcodeTextValidator));
            containerRegistry.Register<IMarkerValidator, GridBarcodeChecksumValidator>(nameof(GridBarcodeChecksumValidator));
            containerRegistry.Register<IMarkerValidator, GridBarcodeDeprecationValidator>(nameof(GridBarcodeDeprecationValidator));
            containerRegistry.Register<IMarkerValidator, SymbolUnderlineNotSupportedValidator>(nameof(SymbolUnderlineNotSupportedValidator));

            // One font family provider instance serves the whole container.
            containerRegistry.RegisterSingleton<IRalsalorFontFamilyProvider, RalsalorFontFamilyProvider>();
            containerRegistry.Register<IMarkerFrameGroupFactory, MarkerFrameGroupFactory>();

            // Solid and dotted frame geometry writers share one interface under class-name keys.
            containerRegistry.Register<IFrameGeometryWriter, SolidFrameGeometryWriter>(nameof(SolidFrameGeometryWriter));
            containerRegistry.Register<IFrameGeometryWriter, DottedFrameGeometryWriter>(nameof(DottedFrameGeometryWriter));

            containerRegistry.Register<IBarcodeContentService, BarcodeContentService>();

            containerRegistry.Register<IBarcodeDataBuilder, BarcodeDataBuilder>();
            // One pre-refresh service per component kind, each keyed by its class name; the 1D
            // barcode has a current and a deprecated variant registered side by side.
            containerRegistry.Register<IComponentPreRefreshService, FrameComponentPreRefreshService>(nameof(FrameComponentPreRefreshService));
            containerRegistry.Register<IComponentPreRefreshService, TextBoxComponentPreRefreshService>(nameof(TextBoxComponentPreRefreshService));
            containerRegistry.Register<IComponentPreRefreshService, ImageComponentPreRefreshService>(nameof(ImageComponentPreRefreshService));
            containerRegistry.Register<IComponentPreRefreshService, Barcode1DComponentPreRefreshService>(
                nameof(Barcode1DComponentPreRefreshService));
            containerRegistry.Register<IComponentPreRefreshService, Barcode1DDeprecatedComponentPreRefreshService>(
                nameof(Barcode1DDeprecatedComponentPreRefreshService));
            containerRegistry.Register<IComponentPreRefreshService, Barcode2DComponentPreRefreshService>(
                nameof(Barcode2DComponentPreRefreshService));
            containerRegistry.Register<IComponentPreRefreshService, BarcodePdf417ComponentPreRefreshService>(
                nameof(BarcodePdf417ComponentPreRefreshService));
            containerRegistry.Register<IBarcodeSizeCalculatorFacade, BarcodeSizeCalculatorFacade>();

            containerRegistry.Register<ITextBoxComponentImageFactory, TextBoxComponentImageFactory>();

            containerRegistry.Register<ITextViewModelsFactory, TextViewModelsFactory>();

            // Extension method from Ralsalor.Rendering.Drawing.Extensions that adds its own
            // registrations to this same container at this point.
            containerRegistry.RegisterRendering();
            containerRegistry.Register<IBarcodeFallbackBitmapImageBuilder, BarcodeFallbackBitmapImageBuilder>();
            // This calculator, the image converter, the 1D barcode renderer and the bitmap factory
            // are singletons, so any state they keep is shared by all consumers.
            containerRegistry.RegisterSingleton<IMarkerComponentsPositionCalculator, MarkerComponentsPositionCalculator>();
            containerRegistry.RegisterSingleton<IImageConverter, ImageConverter>();
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Barcode1DRenderer>(nameof(Barcode1DRenderer));
            containerRegistry.RegisterSingleton<IBitmapImageFactory, BitmapImageFactory>();
            // Normal and forced layout services share one interface; which one a consumer gets
            // depends on the name it resolves.
            containerRegistry.Register<IMarkerLayoutService, MarkerLayoutService>(nameof(MarkerLayoutService));
            containerRegistry.Register<IMarkerLayoutService, MarkerForcedLayoutService>(nameof(MarkerForcedLayoutService));

            containerRegistry.Register<IMarkerComponentSettingsService, MarkerComponentSettingsService>();
            containerRegistry.Register<IComponentsToGridService, ComponentsToGridService>();

            containerRegistry.Register<IElementExporter, ElementExporter>();
            containerRegistry.Register<IVariableSequenceSelectorMarkerViewModelGenerator, VariableSequenceSelectorMarkerViewModelGenerator>();
            containerRegistry.Register<IEditComponentEditAreaCalculator, EditComponentEditAreaCalculator>();
     
            // Content generators cover the same kinds as the cell type converters above, plus a
            // separate generator for barcode images.
            containerRegistry.Register<ICellContentGenerator, TextBoxCellContentGenerator>(nameof(TextBoxCellContentGenerator));
            containerRegistry.Register<ICellContentGenerator, BarcodeCellContentGenerator>(nameof(BarcodeCellContentGenerator));
            containerRegistry.Register<ICellContentGenerator, BarcodeImageCellContentGenerator>(nameof(BarcodeImageCellContentGenerator));
            containerRegistry.Register<ICellContentGenerator, ImageCellContentGenerator>(nameof(ImageCellContentGenerator));
            containerRegistry.Register<ICellContentGenerator, DisabledCellContentGenerator>(nameof(DisabledCellContentGenerator));
            containerRegistry.Register<IMarkerComponentAction, GridReliantMarkerComponentAction>(nameof(GridReliantMarkerComponentAction));
            // Both template builders are singletons keyed by class name, so each is built once.
            containerRegistry.RegisterSingleton<ITemplateBuilder, CommonMediaTemplateBuilder>(nameof(CommonMediaTemplateBuilder));
            containerRegistry.RegisterSingleton<ITemplateBuilder, PptMediaTemplateBuilder>(nameof(PptMediaTemplateBuilder));

            containerRegistry.Register<IMarkerCanvasImageViewModel, MarkerCanvasImageViewModel>();
            // Data import connector for this module, found by its class-name key.
            containerRegistry.Register<IDataImportConnector, GridReliantDataImportConnector>(nameof(GridReliantDataImportConnector));

            containerRegistry.Register<IGridReliantSettingsAreaViewModel, GridReliantSettingsAreaViewModel>();
            containerRegistry.Register<IGridReliantValidationService, GridReliantValidationService>();
            containerRegistry.Register<IGridReliantImportedMarkersFactory, GridReliantImportedMarkersFactory>();
            containerRegistry.Register<IGridReliantWinsignDataConverter, GridReliantWinsignDataConverter>();
            containerRegistry.Register<IGridReliantWinsignRtfParser, GridReliantWinsignRtfParser>();
            // Singleton Unicode character collection factory registered under a name, so other
            // implementations of the interface can coexist with it in the container.
            containerRegistry.RegisterSingleton<IUnicodeCharacterCollectionFactory, GridReliantUnicodeCharacterCollectionFactory>(nameof(GridReliantUnicodeCharacterCollectionFactory));
            containerRegistry.Register<IFontSizeAutoFitService, FontSizeAutoFitService>();
            containerRegistry.Register<IMarkerLayoutSizeService, MarkerLayoutSizeService>();
            //PropertiesPane
            containerRegistry.Register<IVariableTextCellDataTypeViewModel, VariableTextCellDataTypeViewModel>();
            containerRegistry.Register<IComponentDataSourceService, ComponentDataSourceService>();
            // The data source reader and the properties-pane connector are shared singletons, each
            // under its class-name key.
            containerRegistry.RegisterSingleton<IComponentDataSourceReader, ComponentVariableDataSourceReader>(nameof(ComponentVariableDataSourceReader));
            containerRegistry.RegisterSingleton<IPropertiesPaneConnector, GridReliantPropertiesPaneConnector>(nameof(GridReliantPropertiesPaneConnector));

            // Eleven data import settings validators, each a named singleton; one instance per
            // validator serves every import, so any per-import state kept in one would carry over
            // between imports.
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, AlignmentSettingsValidator>(nameof(AlignmentSettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, BoldSettingsValidator>(nameof(BoldSettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, FontFamilySettingsValidator>(nameof(FontFamilySettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, FontSizeSettingsValidator>(nameof(FontSizeSettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, ItalicSettingsValidator>(nameof(ItalicSettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, MarkerCountSettingsValidator>(nameof(MarkerCountSettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, MarkerLengthSettingsValidator>(nameof(MarkerLengthSettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, TextBoxCountSettingsValidator>(nameof(TextBoxCountSettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, UnderlineSettingsValidator>(nameof(UnderlineSettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, CutOptionSettingsValidator>(nameof(CutOptionSettingsValidator));
            containerRegistry.RegisterSingleton<IDataImportSettingsValidator, OrientationSettingsValidator>(nameof(OrientationSettingsValidator));

            containerRegistry.Register<ICellInsertService, CellInsertService>();
            containerRegistry.Register<ITextLinesInformationViewModelFactory, TextLinesInformationViewModelFactory>();

            // Published last so that any subscriber reacting to the event finds every registration
            // above already in the container.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        /// <summary>
        /// Called after RegisterTypes; this module resolves nothing and starts nothing here.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
