using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Replaces the components of a marker by those of another template while keeping the texts:
    /// the text of each editable component goes to the editable component at the same place in
    /// the new layout; texts beyond the new number of components are dropped.
    /// </summary>
    internal static class MarkerTemplates
    {
        /// <summary>
        /// The template the marker shows now.
        /// </summary>
        public static string CurrentTemplate(ISerializer serializer, IMarkerViewModel markerViewModel)
        {
            return serializer.Serialize(markerViewModel.GetComponentsSettings().ToList());
        }

        public static IList<ITextViewModel> Texts(IMarkerViewModel markerViewModel)
        {
            return markerViewModel.ComponentsViewModel.OfType<IEditableGridComponentViewModel>().Select(e => e.Model).ToList();
        }

        public static void Apply(IMarkerViewModelFactory markerViewModelFactory, IMarkerViewModel markerViewModel,
            string template, IList<ITextViewModel> texts)
        {
            markerViewModelFactory.ApplyTemplate(markerViewModel.Marker, template, markerViewModel);
            var editableComponents = markerViewModel.ComponentsViewModel.OfType<IEditableGridComponentViewModel>().ToList();
            for (var i = 0; i < editableComponents.Count && i < texts.Count; i++)
            {
                if (texts[i] == null)
                {
                    continue;
                }

                // The text keeps its own content but takes the id of the component it now fills.
                var gridSettings = editableComponents[i].Settings as IGridComponentSettings;
                editableComponents[i].Model = new TextViewModel(texts[i].JoinedValue, texts[i].Metadata)
                {
                    Id = gridSettings?.Id ?? texts[i].Id
                };
            }

            markerViewModel.Refresh(false);
        }
    }
}
