/*
 * Adapts a marker's layout when its media changes to a segmented dimension, which here means a
 * non-PPQ dimension with more than one segment, and reverses that change. Change copies frame
 * sizes from a generated template and rescales the rows of the highest locus on each side. When
 * the source media was not segmented, it also removes extra-area components, moves front
 * components to row zero and locus 0, and adds template components for the new segments. Undo
 * restores the frame and reverses those component edits using per-controller backup dictionaries.
 * Undo reads those backups by key, so Change must have taken the same path for that controller
 * first.
 */
using System.Collections.Generic;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Core.Factories;
using Ralsalor.Domain.Entities.AppSettings;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services.MediaChangeServices;
using Ralsalor.Core.Attached;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
    public class SegmentedMediaChanger : MediaChangerBase, IMediaChanger
    {
        private readonly IMarkerViewModelFactory _markerViewModelFactory;
        /// <summary>
        /// Text area locus saved per controller by Change and applied to every front component by
        /// Undo. The entry is overwritten by the next Change, not removed.
        /// </summary>
        private readonly Dictionary<IMarkerController, int> _textAreaLocusBackup = new Dictionary<IMarkerController, int>();
        public SegmentedMediaChanger(ITemplateBuilder[] templateBuilders, ISerializer serializer, IDefaultTemplateAdjustmentService defaultTemplateAdjustmentService, IMarkerViewModelFactory markerViewModelFactory)
            : base(templateBuilders, serializer, defaultTemplateAdjustmentService)
        {
            _markerViewModelFactory = markerViewModelFactory;
        }

        public bool IsSupported(IMediaDimension dimension)
        {
            // The PPQ check comes first, so a PPQ dimension is rejected even if it is also complex
            // with several segments.
            if (dimension is IPpqMediaDimension)
            {
                return false;
            }
            // A null segment list gives a null count, which compares false, so it is not
            // supported.
            return dimension is IComplexMediaDimension c && c.Segments?.Count > 1;
        }

        public void Change(MediaChangerInfo info, IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            // SingleOrDefault throws if the marker has more than one frame setting. With none,
            // nothing is changed.
            var frame = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (frame == null)
            {
                return;
            }
            // Saved before UpdateFrame overwrites the frame below, so Undo can restore it.
            StoreFrameSettings(controller, frame);
            var settings = GenerateSettings(info, source, target, deviceId);
            var templateFrame = settings.OfType<IFrameSettings>().SingleOrDefault();
            if (templateFrame == null)
            {
                return;
            }
            UpdateColumns(templateFrame, info);
            // The template's row list is rescaled in place, so UpdateFrame receives the rescaled
            // heights.
            ArrangeLocusAreas(info.Front, settings.Front().ToList(), templateFrame.Rows);
            if (templateFrame is IDoubleSideFrameSettings templateDoubleSideFrame)
            {
                ArrangeLocusAreas(info.Back, settings.Back().ToList(), templateDoubleSideFrame.BackRows);
            }
            UpdateFrame(frame, templateFrame);
            // The component steps below run only when the old media was not segmented, and Undo
            // checks the same condition.
            if (IsSupported(source.MediaDimension))
            {
                return;
            }
            _textAreaLocusBackup[controller] = info.Front.TextArea.Locus;
            // The smallest front text-area row becomes the offset. With text rows 3 and 4 the
            // offset is 3, so those components move to rows 0 and 1.
            FrontRowNormalizerBackup[controller] = info.Front.TextArea.Positions.Min(x => x.Row);
            // Extras are matched by position, so they are removed while rows still hold their
            // original values.
            GetExtras(info.Front, controller);
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Row -= FrontRowNormalizerBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Locus = 0); //Only supports single locus
            // Runs after the shift, so template components are compared with the normalized rows.
            AddComponentsForEachSegments(controller, settings);
        }

        public void Undo(IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            var frame = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (frame == null)
            {
                return;
            }
            RestoreFrameSettings(controller, frame);
            if (IsSupported(source.MediaDimension))
            {
                return;
            }
            // Added components are removed before the row shift is reversed, so a later change
            // adds them back with the rows and locus they were created with.
            foreach (var componentViewModel in AddedComponentViewModelsBackup[controller])
            {
                controller.ViewModel.ComponentsViewModel.Remove(componentViewModel);
            }
            // Components added by Change were removed just above, so only the original components
            // are shifted back.
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Row += FrontRowNormalizerBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Locus = _textAreaLocusBackup[controller]);
            controller.ViewModel.ComponentsViewModel.AddRange(RemovedComponentViewModelsBackup[controller]);
            // Only the removed list is cleared. The added list stays, so a later Change re-adds
            // those same view models.
            RemovedComponentViewModelsBackup.Remove(controller);
        }

        /// <summary>
        /// The Where query is fully evaluated by AddRange before any removal, so
        /// ComponentsViewModel is not modified while it is being enumerated.
        /// </summary>
        private void GetExtras(MediaChangerAreaInfo x, IMarkerController controller)
        {
            var removed = new List<IComponentViewModel>();
            foreach (var locusAreaInfo in x.Extras)
            {
                removed.AddRange(controller.ViewModel.ComponentsViewModel.Where(componentViewModel => componentViewModel.Settings is IGridComponentSettings s && locusAreaInfo.Positions.Contains(new SettingsPosition(s))));
            }
            if (!RemovedComponentViewModelsBackup.ContainsKey(controller))
            {
                RemovedComponentViewModelsBackup[controller] = new List<IComponentViewModel>();
            }
            RemovedComponentViewModelsBackup[controller].AddRange(removed);
            foreach (var viewModel in removed)
            {
                controller.ViewModel.ComponentsViewModel.Remove(viewModel);
            }
        }

        /// <summary>
        /// Redistributes the combined height of the rows used by the highest locus in the ratios of
        /// the text area's rows. Example: heights 10 and 30 total 40, and ratios 0.5 and 0.5 make
        /// both rows 20. Max throws on an empty settings list.
        /// </summary>
        private static void ArrangeLocusAreas(MediaChangerAreaInfo x, IList<IGridComponentSettings> settings, IList<decimal> rows)
        {
            int maxLocus = settings.Max(m => m.Locus);
            List<int> rowIndexesForLocus = GetRowIndexesForLocus(settings, maxLocus).ToList();
            // Ratios are read by the same index as rowIndexesForLocus, so there must be at least
            // as many ratios as locus rows.
            var percentages = GetPartialRatio(x.GetRowsFor(x.TextArea));
            var totalRowHeight = rowIndexesForLocus.Select(m => rows[m]).Sum();
            for (var index = 0; index < rowIndexesForLocus.Count; index++)
            {
                rows[rowIndexesForLocus[index]] = totalRowHeight * percentages[index];
            }
        }

        private void AddComponentsForEachSegments(IMarkerController controller, IList<IComponentSettings> settings)
        {
            // A repeated Change for the same controller reuses the view models it created the
            // first time.
            if (AddedComponentViewModelsBackup.TryGetValue(controller, out var existing))
            {
                controller.ViewModel.ComponentsViewModel.AddRange(existing);
                return;
            }
            var added = new List<IComponentViewModel>();
            // This query is deferred, so it reads the current normalized components each time it
            // is checked, before anything is added.
            var old = controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().Select(m => new SettingsPosition(m.Row, m.Col, m.Area));
            // Only template grid settings whose row, column and area are unoccupied get a view
            // model. They are recorded before being added so Undo can remove them.
            added.AddRange(settings.OfType<IGridComponentSettings>().Where(m => !old.Contains(new SettingsPosition(m.Row, m.Col, m.Area))).Select(x => _markerViewModelFactory.CreateComponentViewModelFor(x, controller.ViewModel.Marker, controller.ViewModel, false)));
            AddedComponentViewModelsBackup[controller] = added;
            controller.ViewModel.ComponentsViewModel.AddRange(added);
        }
    }
}
