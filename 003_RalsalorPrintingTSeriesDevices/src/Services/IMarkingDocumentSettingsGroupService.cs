/*
 * Extends IMarkerSettingsService with four commands, each typed by the value it applies: marker
 * separator, full cut, centerline and Underline6And9.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using FullCut = Norbeza.Core.Components.Enums.FullCut;
using MarkerSeparator = Norbeza.Core.Components.Enums.MarkerSeparator;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public interface IMarkingDocumentSettingsGroupService : IMarkerSettingsService
    {
        StructDelegateCommand<MarkerSeparator> ChangeMarkerSeparator { get; }
        StructDelegateCommand<FullCut> ChangeFullCut { get; }
        StructDelegateCommand<Centerline> ChangeCenterline { get; }
        StructDelegateCommand<Underline6And9> ChangeUnderline { get; }
    }
}
