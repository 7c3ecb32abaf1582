/*
 * Builds the editor ribbon for the printers in SupportedPrinterIds. It starts from the
 * grid-reliant groups of the base class, then appends a single-marker margin/cut group and a
 * content inversion group. All of these go into one tab.
 */
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.Properties;

namespace Ralsalor.Printing.EngravingDevices.Factories
{
	public class EngravingDevicesEditorRibbonTabFactory : GridReliantEditorRibbonTabFactory
	{
		/// <summary>
		/// Also passed to the base constructor; kept here to create the margin and cut group.
		/// </summary>
		private readonly ITemplateLayoutCutGroupFactory _templateLayoutCutGroupFactory;

		public EngravingDevicesEditorRibbonTabFactory(IMarkerFontGroupFactory markerFontGroupFactory,
										IMarkersElementsGroupFactory markersElementsGroupFactory,
										IMarkerFormatGroupFactory formatGroupFactory,
										ITemplateLayoutCutGroupFactory templateLayoutCutGroupFactory,
										IMarkerFrameGroupFactory markerFrameGroupFactory)
										: base(markerFontGroupFactory, markersElementsGroupFactory, formatGroupFactory, templateLayoutCutGroupFactory, markerFrameGroupFactory)
		{
			_templateLayoutCutGroupFactory = templateLayoutCutGroupFactory;
		}

		public override IList<IRibbonTabViewModel> CreateFor(int printerId)
		{
			#region Prepare groups

			var groups = CreateGridReliantGroups(printerId);

			var contentInversionGroup = CreateContentInversionGroup();
			var cutMarginDimensionsGroup = _templateLayoutCutGroupFactory.CreateSingleMarkerMarginDimensionsAndCutGroup();

			// Appended after the base groups in this order, so these two come last, with
			// cut/margin before content inversion.
			groups.Add(cutMarginDimensionsGroup);
			groups.Add(contentInversionGroup);

			#endregion

			#region Prepare tabs

			var mainTab = new EditorRibbonTabViewModel(printerId, Resources.EditorRibbonTab, groups.ToArray());
			var result = new List<IRibbonTabViewModel> { mainTab };

			#endregion

			return result;
		}

		/// <summary>
		/// Returns a new collection on every read, holding only the Falcon code.
		/// </summary>
		public override ICollection<int> SupportedPrinterIds => new System.Collections.ObjectModel.Collection<int> { PrintersCodes.Falcon };
	}
}
