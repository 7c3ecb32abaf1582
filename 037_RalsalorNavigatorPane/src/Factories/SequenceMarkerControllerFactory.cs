/*
 * Turns a block of data rows into marker controllers, one per row, that all share one marking
 * template. CreateFor reads the editable grid components of the master controller's view model and
 * maps each row column index to a component key id. It then picks or rewrites the template, builds
 * a Marker per row and hands it to the injected marker controller factory.
 * FillMarkerWithValuesFrom copies each mapped cell's text and serialized metadata into the
 * marker's data.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Builders;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.NavigatorPane.Service;
using Ralsalor.NavigatorPane.ViewModels;
using DataRow = Ralsalor.NavigatorPane.ViewModels.DataRow;

namespace Ralsalor.NavigatorPane.Factories
{
    public class SequenceMarkerControllerFactory: ISequenceMarkerControllerFactory
    {
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly IUpdateTemplateService _updateTemplateService;
        private readonly ISerializer _serializer;

        public SequenceMarkerControllerFactory(IMarkerControllerFactory markerControllerFactory, IUpdateTemplateService updateTemplateService, ISerializer serializer)
        {
            _markerControllerFactory = markerControllerFactory;
            _updateTemplateService = updateTemplateService;
            _serializer = serializer;
        }

        /// <summary>
        /// sequenceItems must hold at least one row, since the first row's cell count is read.
        /// offset shifts the ordering numbers, so row i becomes marker offset + i.
        /// </summary>
        public IList<IMarkerController> CreateFor(
            Core.Views.IMarkerListWithSettings viewModel,
            IMarkerController masterController,
            string documentTemplate, 
            IMedia media, 
            IList<DataRow> sequenceItems,
            int offset)
        {
            var templateFromViewModel = masterController.ViewModel;
            var components = templateFromViewModel.
                ComponentsViewModel.OfType<IEditableGridComponentViewModel>().ToList();
            var keyIdDictionary = GetIdsForRequiredKeys(sequenceItems, components);
            var markerSpecificTemplateContent = masterController.CurrentMarkerTemplateContent;
            var isTheSameMarkerSpecificTemplateStructure = components.Count == sequenceItems[0].Data.Count;
            // The master's own template is used when it is marked custom or when the first row's
            // cell count differs from the component count; otherwise the shared document template
            // is used.
            var useMarkerSpecificTemplateContent = templateFromViewModel.CustomTemplate ||
                                                    !isTheSameMarkerSpecificTemplateStructure;
            var markingTemplateContent = useMarkerSpecificTemplateContent ? 
                markerSpecificTemplateContent : documentTemplate;
            // On a mismatch the chosen template goes to the update service along with the adjusted
            // key ids, and the returned content replaces it for every marker.
            if (!isTheSameMarkerSpecificTemplateStructure)
            {
               markingTemplateContent = _updateTemplateService.UpdateTemplateFor(
                   markingTemplateContent, 
                   keyIdDictionary.Values.ToList());
            }

            List<IMarkerController> markerControllers = new List<IMarkerController>();
            for (int i = 0; i < sequenceItems.Count; i++)
            {
                var dataRow = sequenceItems[i];
                var marker = CreateMarkerFrom(offset + i, markingTemplateContent, useMarkerSpecificTemplateContent, dataRow, keyIdDictionary);
                var newMarkerController = _markerControllerFactory.CreateFor(marker, markingTemplateContent, media, viewModel);
                markerControllers.Add(newMarkerController);
            }
            return markerControllers;
        }

        /// <summary>
        /// Example: three components give keys 0, 1 and 2. Rows with five cells add keys 3 and 4
        /// with fresh Guids, while rows with two cells drop key 2. An empty component list makes
        /// Max throw.
        /// </summary>
        private static Dictionary<int, System.Guid> GetIdsForRequiredKeys(IList<DataRow> sequenceItems,
            IEnumerable<IEditableGridComponentViewModel> components)
        {
          
            var dictionary = components.Select((component, index) => new {Component = component, Order = index  }).
                ToDictionary(e => e.Order, e => e.Component.Model.Id);
            var maxOrder = dictionary.Keys.Max(e => e);
            var dataRowDataCount = sequenceItems[0].Data.Count;
            // When the widths match, the component ids are kept as they are; otherwise only one of
            // the two loops below can run.
            if (maxOrder == dataRowDataCount -1)
                return dictionary;

            for (int i = dataRowDataCount; i <= maxOrder; i++)
            {
                dictionary.Remove(i);
            }

            for (int i = maxOrder + 1; i < dataRowDataCount; i++)
            {
                dictionary.Add(i, System.Guid.NewGuid());

            }

            return dictionary;
            
        }

        private Marker CreateMarkerFrom(int i, string markingTemplateContent, 
            bool useMarkerSpecificTemplateContent, DataRow dataRow,
            Dictionary<int, System.Guid> keyIdDictionary)
        {
            // Each marker is a single copy. It carries its own template only when the
            // master-specific content is in use; otherwise MarkerTemplate stays null.
            var marker = new Marker
            {
                NumberOfCopies = 1,
                OrderingNumber = i,
                MarkerTemplate = useMarkerSpecificTemplateContent 
                    ? new MarkerTemplate{Content = markingTemplateContent } : null
            };

            FillMarkerWithValuesFrom(dataRow, keyIdDictionary, marker);

            return marker;

        }

        /// <summary>
        /// Indexes each row by the key map's column numbers, so a row shorter than the first row
        /// throws when a mapped index is past its end.
        /// </summary>
        private void FillMarkerWithValuesFrom(DataRow dataRow, Dictionary<int, System.Guid> keyIdDictionary, IMarker marker)
        {
            keyIdDictionary.Keys.ForEach(e =>
            {
                var serializedMetadata = _serializer.Serialize(dataRow.Data[e].Metadata);
                marker.Data.Add(new MarkerData
                {
                    Key = keyIdDictionary[e],
                    Marker = marker,
                    Value = dataRow.Data[e].Text,
                    MetaData = serializedMetadata
                });
            });
        }
    }
}
