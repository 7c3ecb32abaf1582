/*
 * Rebuilds a marker for multi-segment PPQ media. It stores the marker's frame settings, generates
 * the target template's settings from the primer's info, and updates the live frame from the
 * template frame. It then adds component view models for the grid cells the marker lacks. Added
 * view models are kept per controller in AddedComponentViewModelsBackup, and Undo removes them
 * after restoring the frame settings. A marker without a frame, or a template without one, gets no
 * frame update and no added cells.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services.MediaChangeServices;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
    /// <summary>
    /// Changes markers to PPQ media of several segments, whose template is a skeleton of cells: the
    /// frame takes the target's rows and columns and every cell the marker lacks is added; Undo
    /// puts the frame back and removes the added cells.
    /// </summary>
    public class SkeletonPpqMediaChanger : MediaChangerBase, IMediaChanger
    {
        /// <summary>
        /// Creates the view models for the cells added by AddMissingComponents.
        /// </summary>
        private readonly IMarkerViewModelFactory _markerViewModelFactory;

        public SkeletonPpqMediaChanger(ITemplateBuilder[] templateBuilders, ISerializer serializer, IDefaultTemplateAdjustmentService defaultTemplateAdjustmentService, IMarkerViewModelFactory markerViewModelFactory)
            : base(templateBuilders, serializer, defaultTemplateAdjustmentService)
        {
            _markerViewModelFactory = markerViewModelFactory;
        }

        public bool IsSupported(IMediaDimension dimension)
        {
            // Uses the same segment test as SkeletonPpqMediaChangePrimer, so primer and changer
            // pair on the same media.
            return dimension is IPpqMediaDimension ppqDimension && ppqDimension.Segments?.Count > 1;
        }

        public void Change(MediaChangerInfo info, IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            var frame = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (frame == null)
            {
                return;
            }

            // Stored before anything changes so Undo can restore it. This also runs when the
            // template later turns out to have no frame.
            StoreFrameSettings(controller, frame);
            var settings = GenerateSettings(info, source, target, deviceId);
            var templateFrame = settings.OfType<IFrameSettings>().SingleOrDefault();
            if (templateFrame == null)
            {
                return;
            }

            // UpdateColumns is applied to the template frame before UpdateFrame receives it along
            // with the marker's frame.
            UpdateColumns(templateFrame, info);
            UpdateFrame(frame, templateFrame);
            // Cells are matched against the template's full settings list, not only the frame.
            AddMissingComponents(controller, settings);
        }

        public void Undo(IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            var frame = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (frame == null)
            {
                return;
            }

            // The frame is restored even when no cells were added for this controller.
            RestoreFrameSettings(controller, frame);
            // No backup entry means AddMissingComponents never ran for this controller, so only
            // the frame is reverted.
            if (!AddedComponentViewModelsBackup.TryGetValue(controller, out var added))
            {
                return;
            }

            foreach (var componentViewModel in added)
            {
                // The backup entry stays after removal, so a later Change adds these same view
                // model instances back.
                controller.ViewModel.ComponentsViewModel.Remove(componentViewModel);
            }
        }

        /// <summary>
        /// A controller changed before gets the view models created then, so repeated changes add
        /// no duplicates.
        /// </summary>
        private void AddMissingComponents(IMarkerController controller, IEnumerable<IComponentSettings> settings)
        {
            // Reuses the stored instances without recomputing, even if the template settings
            // differ this time.
            if (AddedComponentViewModelsBackup.TryGetValue(controller, out var existing))
            {
                controller.ViewModel.ComponentsViewModel.AddRange(existing);
                return;
            }

            // Contains relies on SettingsPosition's equality over row, column and area to skip
            // occupied cells.
            var positions = controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>()
                .Select(x => new SettingsPosition(x.Row, x.Col, x.Area)).ToList();
            // Example: the marker holds front cells (0,0) and (0,1), and the template has front
            // cells (0,0), (0,1) and (0,2). Only (0,2) gets a new view model.
            var added = settings.OfType<IGridComponentSettings>()
                .Where(x => !positions.Contains(new SettingsPosition(x.Row, x.Col, x.Area)))
                .Select(x => _markerViewModelFactory.CreateComponentViewModelFor(x, controller.ViewModel.Marker, controller.ViewModel, false))
                .ToList();
            // The list is stored under this controller so Undo removes exactly these instances.
            AddedComponentViewModelsBackup[controller] = added;
            controller.ViewModel.ComponentsViewModel.AddRange(added);
        }
    }
}
