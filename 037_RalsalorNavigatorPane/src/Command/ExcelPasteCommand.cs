/*
 * Turns spreadsheet rows into markers for the insertion base. The rows must be handed over by
 * SetFromClipboard before Execute. CreateMarkerControllers reads the text lines of the template in
 * use and splits them into front and back lines. It writes each row's values into a new Marker
 * entity by line id before a controller is made for it. ReplacesEmptyMarker lets a paste into a
 * document that holds one marker without text take that marker's place.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.NavigatorPane.ViewModels;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable paste of spreadsheet rows as new markers after the selection, one marker per row.
    /// The front lines of a row fill the text lines of the front of the document template in
    /// order, the back lines those of the back; lines beyond the template's text lines are
    /// dropped.
    /// </summary>
    public class ExcelPasteCommand : InsertMarkersCommandBase, IExcelPasteCommand
    {
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly ISerializer _serializer;
        private IClipboardExcelData _data;

        public ExcelPasteCommand(IMarkerControllerFactory markerControllerFactory, ISerializer serializer, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            _markerControllerFactory = markerControllerFactory;
            _serializer = serializer;
        }

        public INavigatorViewModel ViewModel { get; set; }

        public string TemplateContent { get; set; }

        protected override INavigatorViewModelCore Navigator => ViewModel;

        protected override bool ReplacesEmptyMarker => true;

        public void SetFromClipboard(IClipboardExcelData data)
        {
            _data = data;
        }

        protected override IList<IMarkerController> CreateMarkerControllers(int insertIndex)
        {
            // A template set on the command takes the place of the document template, both for the
            // line layout and as the new markers' own template.
            var template = TemplateContent ?? ViewModel.DocumentTemplateContent;
            // Sorting by Area, then Row, then Col puts the lines in order of lowest row, then
            // lowest column. The first value of a row goes to the first line in that order.
            var lines = _serializer.Deserialize<List<IComponentSettings>>(template)
                .OfType<ITextBoxSettings>()
                .OrderBy(e => e.Area).ThenBy(e => e.Row).ThenBy(e => e.Col)
                .ToList();
            var frontLines = lines.Where(e => e.Area == MarkerArea.Front).ToList();
            // Every area other than Front counts as back.
            var backLines = lines.Where(e => e.Area != MarkerArea.Front).ToList();

            var controllers = new List<IMarkerController>();
            // With zero rows the list stays empty, and the base then inserts nothing and does not
            // scroll.
            foreach (var row in _data.Rows)
            {
                var marker = new Marker
                {
                    NumberOfCopies = 1,
                    MarkingDocument = ViewModel.OpenedDocument,
                    MarkerTemplate = TemplateContent == null ? null : new MarkerTemplate { Content = TemplateContent }
                };
                Fill(marker, frontLines, row.FrontLines);
                Fill(marker, backLines, row.BackLines);
                controllers.Add(_markerControllerFactory.CreateFor(marker, ViewModel.DocumentTemplateContent, ViewModel.DocumentMedia, ViewModel));
            }

            return controllers;
        }

        private void Fill(IMarker marker, IList<ITextBoxSettings> settings, IList<string> values)
        {
            // Filling stops at the shorter list. With three lines and five values, the last two
            // values are dropped. With five lines and three values, the last two lines get no
            // value.
            for (var i = 0; i < settings.Count && i < values.Count; i++)
            {
                MarkerCopies.SetText(_serializer, marker, settings[i].Id, values[i], null);
            }
        }
    }
}
