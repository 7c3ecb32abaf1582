/*
 * Adapts a marker's grid template when its print media changes. Frame settings can be cloned and
 * kept per controller, then copied back later. Column widths are rescaled from a text area's
 * positions into a frame. New layouts come from the first template builder that supports the
 * target media. Each template builder receives row and column counts taken either from an existing
 * serialized template or from the areas' text positions; the resulting component list is either
 * adjusted against the current template and reserialized, or returned deserialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;

namespace Ralsalor.Printing.GridReliant.Services.MediaChangeServices
{
    public abstract class MediaChangerBase
    {
        /// <summary>
        /// Holds clones, not live objects, keyed by controller, so later edits to a frame cannot
        /// alter what RestoreFrameSettings copies back; storing twice for one controller overwrites
        /// the earlier clone.
        /// </summary>
        private readonly Dictionary<IMarkerController, IFrameSettings> _savedFrameSettings;
        protected readonly Dictionary<IMarkerController, List<IComponentViewModel>> RemovedComponentViewModelsBackup;
        protected readonly Dictionary<IMarkerController, List<IComponentViewModel>> AddedComponentViewModelsBackup;

        /// <summary>
        /// These per-controller dictionaries start empty; being protected, derived changers can
        /// read and write them directly.
        /// </summary>
        protected readonly Dictionary<IMarkerController, int> FrontRowNormalizerBackup;
        protected readonly Dictionary<IMarkerController, int> BackRowNormalizerBackup;

        protected readonly Dictionary<IMarkerController, int> FrontColumnNormalizerBackup;
        protected readonly Dictionary<IMarkerController, int> BackColumnNormalizerBackup;

        private readonly ITemplateBuilder[] _templateBuilders;
        private readonly ISerializer _serializer;
        private readonly IDefaultTemplateAdjustmentService _defaultTemplateAdjustmentService;

        protected MediaChangerBase(ITemplateBuilder[] templateBuilders, ISerializer serializer,
                                   IDefaultTemplateAdjustmentService defaultTemplateAdjustmentService)
        {
            _templateBuilders = templateBuilders;
            _serializer = serializer;
            _defaultTemplateAdjustmentService = defaultTemplateAdjustmentService;

            _savedFrameSettings = new Dictionary<IMarkerController, IFrameSettings>();
            AddedComponentViewModelsBackup=new Dictionary<IMarkerController, List<IComponentViewModel>>();
            RemovedComponentViewModelsBackup = new Dictionary<IMarkerController, List<IComponentViewModel>>();
            FrontRowNormalizerBackup = new Dictionary<IMarkerController, int>();
            BackRowNormalizerBackup = new Dictionary<IMarkerController, int>();
            FrontColumnNormalizerBackup = new Dictionary<IMarkerController, int>();
            BackColumnNormalizerBackup = new Dictionary<IMarkerController, int>();

        }

        /// <summary>
        /// Must run before RestoreFrameSettings for the same controller, since that method reads
        /// this entry by key.
        /// </summary>
        protected void StoreFrameSettings(IMarkerController controller, IFrameSettings settings)
        {
            var clone = (IFrameSettings)settings.Clone();
            _savedFrameSettings[controller] = clone;
        }

        /// <summary>
        /// A restore without a prior store makes the dictionary indexer throw KeyNotFoundException.
        /// The double-sided overload is used only when both objects are double-sided, so back-side
        /// data is copied too. Otherwise only the base frame settings are copied. The entry is
        /// removed afterwards, so each store supports one restore.
        /// </summary>
        protected void RestoreFrameSettings(IMarkerController controller, IFrameSettings targetSettings)
        {
            var savedSettings = _savedFrameSettings[controller];

            if (savedSettings is IDoubleSideFrameSettings savedSettingsDouble &&
                targetSettings is IDoubleSideFrameSettings targetSettingsDouble)
                savedSettingsDouble.CopySettingsTo(targetSettingsDouble);
            else
                savedSettings.CopySettingsTo(targetSettings);

            _savedFrameSettings.Remove(controller);
        }

        /// <summary>
        /// Counts are first synced to the actual Rows and Columns lists. Settings are then copied
        /// from target into source, so source ends up holding target's values.
        /// </summary>
        protected static void UpdateFrame(IFrameSettings source, IFrameSettings target)
        {
            target.RowsNumber = target.Rows.Count;
            target.ColumnsNumber = target.Columns.Count;

            if (source is IDoubleSideFrameSettings sourceDouble && target is IDoubleSideFrameSettings targetDouble)
                targetDouble.CopySettingsTo(sourceDouble);
            else
                target.CopySettingsTo(source);
        }

        /// <summary>
        /// Yields each row used by components on the given locus once, in ascending order, whatever
        /// order the settings arrive in.
        /// </summary>
        protected static IEnumerable<int> GetRowIndexesForLocus(IEnumerable<IGridComponentSettings> targetSettings,
                                                                int locus)
        {
            return targetSettings.Where(x => x.Locus == locus).
                                  Select(x => x.Row).Distinct().OrderBy(x => x);
        }

        protected static IEnumerable<int> GetColumnIndexesForLocus(IEnumerable<IGridComponentSettings> targetSettings,
                                                                   int locus)
        {
            return targetSettings.Where(x => x.Locus == locus).
                                  Select(x => x.Col).Distinct().OrderBy(x => x);
        }

        /// <summary>
        /// Turns widths into fractions of their total, e.g. [1, 3] becomes [0.25, 0.75]; a zero
        /// total throws DivideByZeroException because the values are decimal.
        /// </summary>
        protected static IList<decimal> GetPartialRatio(IList<decimal> rows)
        {
            var sum = rows.Sum();
            return rows.Select(x => x / sum).ToList();
        }

        protected static void UpdateColumns(MediaChangerAreaInfo info, IList<decimal> sourceColumns,
                                            IList<decimal> targetColumns, IList<IGridComponentSettings> targetSettings)
        {
            // The highest locus is treated as the editable layer; an empty settings list makes Max
            // throw.
            var locus = targetSettings.Max(x => x.Locus);
            var columnIndexes = GetColumnIndexesForLocus(targetSettings, locus).ToList();
            // Here the existing width of the editable columns in targetColumns is measured; the
            // names of the two sums are swapped relative to the lists they read.
            var sourceColumnsSum = columnIndexes.Sum(x => targetColumns[x]);

            var sourceColumnIndexes = info.TextArea.Positions.Select(p => p.Column).Distinct().ToList();
            var targetColumnsSum = sourceColumnIndexes.Sum(x => sourceColumns[x]);

            // Removing from the highest index down keeps the lower indexes valid while the list
            // shrinks.
            foreach (var columnIndex in columnIndexes.OrderByDescending(x => x))
                targetColumns.RemoveAt(columnIndex);

            var list = new List<decimal>();
            // Each text-area column is scaled so the new columns fill the width just removed. For
            // example, removed widths 30 and 50 give 80; widths 40 and 60 summing to 100 become 32
            // and 48.
            info.TextArea.Positions.Select(p => p.Column).Distinct().ToList()
                .ForEach(x => list.Add(info.Columns[x] / targetColumnsSum * (sourceColumnsSum)));
            // Inserting repeatedly at one index reverses order, so reversing first leaves the new
            // columns in their original left-to-right order, starting where the first removed
            // column was.
            list.Reverse();
            var index = columnIndexes[0];
            foreach (var decimalVal in list)
                targetColumns.Insert(index, decimalVal);
        }

        /// <summary>
        /// Rebuilds the frame's columns from the distinct text-area columns, in order of first
        /// appearance, as percentages; the back side is rebuilt only for double-sided frames.
        /// </summary>
        protected static void UpdateColumns(IFrameSettings frame, MediaChangerInfo info)
        {
            frame.Columns.Clear();
            info.Front.TextArea.Positions.Select(p => p.Column).Distinct().ToList()
                .ForEach(x => frame.Columns.Add(info.Front.Columns[x]));
            NormalizeColumns(frame.Columns);

            if (!(frame is IDoubleSideFrameSettings doubleSideFrame))
                return;

            doubleSideFrame.BackColumns.Clear();
            info.Back.TextArea.Positions.Select(p => p.Column).Distinct().ToList()
                .ForEach(x => doubleSideFrame.BackColumns.Add(info.Back.Columns[x]));
            NormalizeColumns(doubleSideFrame.BackColumns);
        }

        /// <summary>
        /// Expects at least one entry and a nonzero sum. Scaling can leave a decimal rounding
        /// remainder, e.g. three equal widths become 33.33… each, so the shortfall is added to the
        /// last column to make the total exactly 100.
        /// </summary>
        private static void NormalizeColumns(IList<decimal> list)
        {
            var sum = list.Sum();
            for (var i = 0; i < list.Count; i++)
            {
                list[i] = list[i] * 100 / sum;
            }

            var delta = 100 - list.Sum();
            list[list.Count - 1] += delta;
        }

        /// <summary>
        /// Same as the percentage version, but the total is forced to exactly maxWidth.
        /// </summary>
        private static void NormalizeColumns(IList<decimal> list, decimal maxWidth)
        {
            var sum = list.Sum();
            for (var i = 0; i < list.Count; i++)
            {
                list[i] = list[i] * maxWidth / sum;
            }

            var delta = maxWidth - list.Sum();
            list[list.Count - 1] += delta;
        }

        public virtual string GenerateDefaultTemplate(IMedia source, IMedia target,
                                                      INavigatorViewModelCore navigatorViewModelCore)
        {
            // With no supporting builder, settings is null and the result depends on how the
            // serializer handles null.
            var builder = _templateBuilders.FirstOrDefault(x => x.IsSupported(target));

            var doubleSided = false;
            var backRows = 0;
            var backColumns = 0;

            var current = _serializer.Deserialize<IList<IComponentSettings>>(navigatorViewModelCore.DocumentTemplateContent);
            // Single throws unless the template holds exactly one frame.
            var frame = current.OfType<IFrameSettings>().Single();
            var frontColumns = frame.ColumnsNumber;
            // Rows are counted on the top locus of the front area, while columns come from the
            // frame's stored count.
            var frontRows = CountEditableRows(current, MarkerArea.Front);

            if (frame is IDoubleSideFrameSettings doubleSideFrame)
            {
                doubleSided = true;
                backRows = CountEditableRows(current, MarkerArea.Back);
                backColumns = doubleSideFrame.BackColumns.Count;
            }

            var layout = new LayoutGridModel(frontRows, frontColumns, backRows, backColumns, doubleSided);

            var settings = builder?.BuildTemplate(target, navigatorViewModelCore.PrinterId, layout);

            // The fresh template is adjusted against the current one: front components, then back
            // components only if double-sided, then the frame. The adjusted list is what gets
            // serialized and returned.
            var adjustments = _serializer.Deserialize<IList<IComponentSettings>>(settings);
            _defaultTemplateAdjustmentService.AdjustComponents(current, adjustments, MarkerArea.Front);
            if (doubleSided)
                _defaultTemplateAdjustmentService.AdjustComponents(current, adjustments, MarkerArea.Back);
            _defaultTemplateAdjustmentService.AdjustFrame(current, adjustments);

            return _serializer.Serialize(adjustments);
        }

        /// <summary>
        /// Finds the highest locus in the area and counts its distinct rows. An area with no grid
        /// components makes Max throw InvalidOperationException.
        /// </summary>
        protected static int CountEditableRows(IList<IComponentSettings> componentSettings, int area)
        {
            var locus = componentSettings.OfType<IGridComponentSettings>().Where(x => x.Area == area).Max(x => x.Locus);
            return componentSettings.OfType<IGridComponentSettings>().Where(x => x.Area == area && x.Locus == locus).
                                     Select(x => x.Row).Distinct().Count();
        }

        protected virtual IList<IComponentSettings> GenerateSettings(MediaChangerInfo info, IMedia source,
                                                                     IMedia target, int deviceId)
        {
            var builder = _templateBuilders.FirstOrDefault(x => x.IsSupported(target));

            // Sizes come from distinct row and column indexes in the text areas. A missing back
            // side gives zero back rows and columns and a single-sided layout.
            var frontColumns = info.Front.TextArea.Positions.Select(x => x.Column).Distinct().Count();
            var frontRows = info.Front.TextArea.Positions.Select(x => x.Row).Distinct().Count();
            var backRows = info.Back?.TextArea.Positions.Select(x => x.Row).Distinct().Count() ?? 0;
            var backColumns = info.Back?.TextArea.Positions.Select(x => x.Column).Distinct().Count() ?? 0;
            var dublex = info.Back != null;

            var layout = new LayoutGridModel(frontRows, frontColumns, backRows, backColumns, dublex);

            var settings = builder?.BuildTemplate(target, deviceId, layout);
            return _serializer.Deserialize<IList<IComponentSettings>>(settings);
        }
    }
}
