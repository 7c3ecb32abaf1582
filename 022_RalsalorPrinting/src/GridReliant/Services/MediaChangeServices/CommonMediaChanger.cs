/*
 * Adapts a marker's grid layout to a new media and reverts that change. Change snapshots the
 * marker's single frame settings, builds template settings for the target, rescales the template's
 * front columns and row sizes (and the back ones for double-sided frames), then passes the
 * template frame to UpdateFrame. When IsSupported rejects the source dimension, it also removes
 * components in extra areas and shifts the rest so the text area starts at row and column zero
 * with Locus 0. Undo reverses this using per-controller state held here and in the base class, so
 * it must follow a Change for the same controller.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;

namespace Ralsalor.Printing.GridReliant.Services.MediaChangeServices
{
    public class CommonMediaChanger : MediaChangerBase, IMediaChanger
    {
        /// <summary>
        /// Text-area Locus of the front side per controller, saved by Change and written back onto
        /// every front component by Undo.
        /// </summary>
        private readonly Dictionary<IMarkerController, int> _frontRowNormalizerBackup;
        /// <summary>
        /// Back-side counterpart of the front Locus backup; Undo removes the entry once it has been
        /// restored.
        /// </summary>
        private readonly Dictionary<IMarkerController, int> _backRowNormalizerBackup;

        public CommonMediaChanger(ITemplateBuilder[] templateBuilders, ISerializer serializer, IDefaultTemplateAdjustmentService defaultTemplateAdjustmentService)
            : base(templateBuilders, serializer, defaultTemplateAdjustmentService)
        {
            _frontRowNormalizerBackup = new Dictionary<IMarkerController, int>();
            _backRowNormalizerBackup = new Dictionary<IMarkerController, int>();
        }

        /// <summary>
        /// Forced-layout and Ppt dimensions are rejected; a complex dimension is accepted unless it
        /// has more than one segment; any other dimension is accepted.
        /// </summary>
        public bool IsSupported(IMediaDimension dimension)
        {
            if (dimension is IForcedLayoutMediaDimension || dimension is IPptMediaDimension)
                return false;
            // A null Segments makes the lifted comparison false, so such a dimension counts as
            // supported, as do zero or one segment.
            if (dimension is IComplexMediaDimension dim)
                return (dim.Segments?.Count > 1) is false;
            return true;
        }


        public void Change(MediaChangerInfo info, IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            // SingleOrDefault throws if the marker holds more than one frame setting; with none,
            // nothing is changed.
            var frontSettings = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (frontSettings == null)
                return;

            // The snapshot is taken before any mutation so that Undo's RestoreFrameSettings gets
            // the pre-change frame back.
            StoreFrameSettings(controller, frontSettings);

            var templateSettings = GenerateSettings(info, source, target, deviceId);

            var templateFrontSettings = templateSettings.OfType<IFrameSettings>().SingleOrDefault();
            if (templateFrontSettings == null)
                return;

            // The template's Columns and Rows lists are modified in place here; UpdateFrame later
            // receives these adjusted values.
            UpdateColumns(info.Front, frontSettings.Columns, templateFrontSettings.Columns, templateSettings.Front().ToList());
            UpdateRowWidths(info.Front, templateSettings.Front().ToList(), templateFrontSettings.Rows);
            // Back columns and rows are adjusted only when both the template and the current frame
            // are double-sided.
            if (templateFrontSettings is IDoubleSideFrameSettings templateFrontDoubleSideSettings)
            {
                if (frontSettings is IDoubleSideFrameSettings frontDoubleSideSettings)
                {
                    UpdateColumns(info.Back, frontDoubleSideSettings.BackColumns, templateFrontDoubleSideSettings.BackColumns, templateSettings.Back().ToList());
                    UpdateRowWidths(info.Back, templateSettings.Back().ToList(), templateFrontDoubleSideSettings.BackRows);
                }
            }
            UpdateFrame(frontSettings, templateFrontSettings);


            // Normalisation runs only for sources IsSupported rejects; Undo checks the same
            // condition so the two stay symmetric.
            if (IsSupported(source.MediaDimension))
                return;

            _frontRowNormalizerBackup[controller] = info.Front.TextArea.Locus;

            // Min throws on an empty Positions, so the text area must list at least one position.
            // Example: positions at rows 3 and 5 give an offset of 3.
            FrontRowNormalizerBackup[controller] = info.Front.TextArea.Positions.Min(e => e.Row);
            FrontColumnNormalizerBackup[controller] = info.Front.TextArea.Positions.Min(e => e.Column);

            CleanFrontRowsAndColumnsWhereTextIsLocated(info.Front, controller);

            // Each front component moves by the saved offsets, so the text area's top-left cell
            // becomes row 0, column 0.
            controller.ViewModel.GetComponentsSettings().Front().ForEach(e => e.Row -= FrontRowNormalizerBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Front().ForEach(e => e.Col -= FrontColumnNormalizerBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Front().ForEach(e => e.Locus = 0);

            if (templateFrontSettings is IDoubleSideFrameSettings && frontSettings is IDoubleSideFrameSettings)
            {
                _backRowNormalizerBackup[controller] = info.Back.TextArea.Locus;

                BackRowNormalizerBackup[controller] = info.Back.TextArea.Positions.Min(e => e.Row);
                BackColumnNormalizerBackup[controller] = info.Back.TextArea.Positions.Min(e => e.Column);

                CleanFrontRowsAndColumnsWhereTextIsLocated(info.Back, controller);

                controller.ViewModel.GetComponentsSettings().Back().ForEach(e => e.Row -= BackRowNormalizerBackup[controller]);
                controller.ViewModel.GetComponentsSettings().Back().ForEach(e => e.Col -= BackColumnNormalizerBackup[controller]);
                controller.ViewModel.GetComponentsSettings().Back().ForEach(e => e.Locus = 0);
            }
        }

        /// <summary>
        /// Lookups throw KeyNotFoundException unless Change has first stored offsets and removed
        /// components for this controller.
        /// </summary>
        public void Undo(IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            var frontSettings = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (frontSettings == null)
                return;

            RestoreFrameSettings(controller, frontSettings);

            if (IsSupported(source.MediaDimension))
                return;

            // Adds back the offsets Change subtracted and restores the saved Locus, so a component
            // moved from row 5 to 2 returns to 5.
            controller.ViewModel.GetComponentsSettings().Front().ForEach(e => e.Row += FrontRowNormalizerBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Front().ForEach(e => e.Col += FrontColumnNormalizerBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Front().ForEach(e => e.Locus = _frontRowNormalizerBackup[controller]);

            // The key check skips the back side when Change never normalised it, for example when
            // the template frame was single-sided.
            if (frontSettings is IDoubleSideFrameSettings && _backRowNormalizerBackup.ContainsKey(controller))
            {
                controller.ViewModel.GetComponentsSettings().Back().ForEach(e => e.Row += BackRowNormalizerBackup[controller]);
                controller.ViewModel.GetComponentsSettings().Back().ForEach(e => e.Col += BackColumnNormalizerBackup[controller]);
                controller.ViewModel.GetComponentsSettings().Back().ForEach(e => e.Locus = _backRowNormalizerBackup[controller]);
                _backRowNormalizerBackup.Remove(controller);
            }

            // Re-adds front and back removals together, since both sides append to the one list
            // per controller.
            controller.ViewModel.ComponentsViewModel.AddRange(RemovedComponentViewModelsBackup[controller]);
            RemovedComponentViewModelsBackup.Remove(controller);
        }

        /// <summary>
        /// Collects grid components whose position is listed by any extra area, matched through
        /// SettingsPosition equality, and backs them up before removing them from the view model.
        /// </summary>
        private void CleanFrontRowsAndColumnsWhereTextIsLocated(MediaChangerAreaInfo area, IMarkerController controller)
        {
            var componentViewModels = new List<Ralsalor.Core.MarkerComponents.IComponentViewModel>();
            foreach (var e in area.Extras)
                componentViewModels.AddRange(controller.ViewModel.ComponentsViewModel.Where(c => c.Settings is IGridComponentSettings comp && e.Positions.Contains(new SettingsPosition(comp))));

            // Appending rather than replacing keeps the front removals when the back side is
            // processed in the same Change.
            if (RemovedComponentViewModelsBackup.ContainsKey(controller) is false)
                RemovedComponentViewModelsBackup[controller] = new List<Ralsalor.Core.MarkerComponents.IComponentViewModel>();

            RemovedComponentViewModelsBackup[controller].AddRange(componentViewModels);

            foreach (var e in componentViewModels)
                controller.ViewModel.ComponentsViewModel.Remove(e);
        }

        /// <summary>
        /// Redistributes the combined size of the rows at the highest Locus using the text area's
        /// row ratios.
        /// </summary>
        private static void UpdateRowWidths(MediaChangerAreaInfo info, IList<IGridComponentSettings> settings,
            IList<decimal> rows)
        {
            // Max throws on an empty settings list.
            var resolvedRowIndex = settings.Max(e => e.Locus);
            var resolvedRowIndexes = GetRowIndexesForLocus(settings, resolvedRowIndex).ToList();
            var textAreaRatios = GetPartialRatio(info.GetRowsFor(info.TextArea));

            // Example: rows 2 and 3 sized 10 and 30 sum to 40; ratios 0.5 and 0.5 make both 20.
            // The total is kept only when the ratios add up to 1, and there must be at least as
            // many ratios as indexes.
            var sum = resolvedRowIndexes.Select(i => rows[i]).Sum();
            for (var i = 0; i < resolvedRowIndexes.Count; i++)
                rows[resolvedRowIndexes[i]] = sum * textAreaRatios[i];
        }
    }
}
