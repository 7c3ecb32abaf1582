/*
 * Builds the editor ribbon for T800, T1000 and T2000 printers as a single tab. CreateFor asks the
 * injected group factories for every ribbon group and picks the one format-group factory that
 * reports support for the printer. It passes all the groups to one EditorRibbonTabViewModel.
 * SupportedPrinterIds lists the printer codes this factory serves.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.Properties;

namespace Ralsalor.Printing.TSeriesDevices.Factories
{
   public class TSeriesEditorRibbonTabFactory : IEditorRibbonTabFactory, IRibbonTabFactory
   {
      private readonly IMarkersElementsGroupFactory _markersElementsGroupFactory;
      private readonly IMarkerFormatGroupFactory[] _markerFormatGroupFactories;
      private readonly IMarkersDimensionsGroupFactory _markersDimensionsGroupFactory;

      public TSeriesEditorRibbonTabFactory(IMarkersElementsGroupFactory markersElementsGroupFactory, IMarkerFormatGroupFactory[] markerFormatGroupFactories, IMarkersDimensionsGroupFactory markersDimensionsGroupFactory)
      {
         _markersElementsGroupFactory = markersElementsGroupFactory;
         _markerFormatGroupFactories = markerFormatGroupFactories;
         _markersDimensionsGroupFactory = markersDimensionsGroupFactory;
      }

      public IList<IRibbonTabViewModel> CreateFor(int printerId)
      {
         // Single throws when no format factory supports the printer id, or when more than one
         // does, so exactly one registered IMarkerFormatGroupFactory must claim each id this
         // factory is used for.
         var createMarkerFormatFactory = _markerFormatGroupFactories.Single(x => x.IsSupported(printerId));
         var markerSetMgmtGroup = _markersElementsGroupFactory.CreateMarkerSetManagementGroup(3, 1);
         var templateMgmtGroup = _markersElementsGroupFactory.CreateTemplateManagementGroup();
         var markerElementsGroup = _markersElementsGroupFactory.CreateMarkerElementsGroupFor(printerId);
         var contentInversionGroup = _markersElementsGroupFactory.CreateContentInversionGroup();
         var markerFormatting = createMarkerFormatFactory.CreateMarkerFormattingGroup();
         var markerFontGroup = createMarkerFormatFactory.CreateMarkerFontGroup();
         var markerLengthGroup = _markersDimensionsGroupFactory.CreateMarkerLengthGroup();
         var marginSettingsGroup = _markersDimensionsGroupFactory.CreateMarkerMarginSettingsGroup();
         var cutGroup = _markersDimensionsGroupFactory.CreateCutGroup();
         var createMarkerSetOptions = _markersDimensionsGroupFactory.CreateMarkerSetOptions();

         // The groups are passed in a different order than they were created. The argument order
         // must follow the EditorRibbonTabViewModel constructor's parameters, not the creation
         // order above.
         var editorRibbonTabViewModel = new EditorRibbonTabViewModel(printerId, Resources.EditorRibbonTab,
            markerSetMgmtGroup, markerElementsGroup, markerFontGroup, markerFormatting, templateMgmtGroup, markerLengthGroup, marginSettingsGroup, cutGroup, createMarkerSetOptions, contentInversionGroup);
         // The result always holds exactly this one tab.
         return new List<IRibbonTabViewModel> { editorRibbonTabViewModel };
      }

      /// <summary>
      /// A new collection is built on every read, so any change a caller makes to the returned
      /// collection is not kept.
      /// </summary>
      public ICollection<int> SupportedPrinterIds => new Collection<int>
                       {
                           PrintersCodes.T800,
                           PrintersCodes.T1000,
                           PrintersCodes.T2000
                       };
   }
}
