using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.Spooling.Navigator;

/// <summary>
/// Navigator rules shared by the spooler printers: templates come from the template builders,
/// fonts are not auto-sized and a document moves only between printers of the same connector.
/// The subclass names its printers and sets the preview for the media.
/// </summary>
public abstract class SpoolingPrinterNavigatorConnector : GridReliantNavigatorConnector
{
    private readonly IMediaRepository _mediaRepository;
    private readonly ITemplateBuilder[] _templateBuilders;

    protected SpoolingPrinterNavigatorConnector(
        ISequenceSelectorMarkerFactory sequenceSelectorMarkerFactory,
        IMarkerComponentsPositionCalculator componentsPositionCalculator,
        IMarkerLayoutSizeService markerLayoutSizeService,
        IComponentDataSourceService componentDataSourceService,
        IMediaRepository mediaRepository,
        ITemplateBuilder[] templateBuilders)
        : base(sequenceSelectorMarkerFactory, componentsPositionCalculator, markerLayoutSizeService, componentDataSourceService)
    {
        _mediaRepository = mediaRepository;
        _templateBuilders = templateBuilders;
    }

    public override bool CanChangeOrientation(int printerId, IMediaDimension dimension)
    {
        return true;
    }

    public override bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings)
    {
        return false;
    }

    public override bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings)
    {
        return false;
    }

    /// <summary>
    /// The first builder supporting the media builds the template; null when none does.
    /// </summary>
    public override string DefaultDocumentTemplate(int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont)
    {
        var media = _mediaRepository.GetById(mediaId);

        return _templateBuilders.FirstOrDefault(e => e.IsSupported(media))?.BuildTemplate(media, deviceId, layoutGrid, false);
    }

    /// <summary>
    /// Auto-size is not used, so it is always zero.
    /// </summary>
    public override decimal CalculateDefaultAutoSizeFor(int deviceId, IList<IMarkerViewModel> autoMarkerViewModels)
    {
        return 0;
    }

    public override PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter)
    {
        if (IsSupported(sourcePrinter) && IsSupported(targetPrinter))
        {
            return PrinterChangeModes.PrinterChange;
        }

        return PrinterChangeModes.CannotChange;
    }

    public override INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media)
    {
        return new GridReliantDocumentTemplateSelectorViewModel(false);
    }

    public override void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel, IMarkerListWithSettings markerListWithSettings)
    {
    }
}
