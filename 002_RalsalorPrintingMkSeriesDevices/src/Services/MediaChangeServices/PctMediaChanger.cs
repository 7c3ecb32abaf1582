/*
 * Adapts a marker's grid layout when its media changes to or from the dimension recognised by
 * IsSupported (IPctMediaDimension). Change generates a template layout for the target media and
 * rescales its row ratios. For other sources it then widens the frame with margin columns, shifts
 * the existing components by rows and columns, and adds view models for generated components that
 * do not overlap existing ones. It records per-controller backups so that Undo can reverse those
 * shifts later. Undo relies on the backups that Change wrote for the same controller.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Norbeza.Core.Components.Models.Ralsalor;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Services.MediaChangeServices;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
    public class PctMediaChanger : MediaChangerBase, IMediaChanger
    {
        /// <summary>
        /// Kept here as well as in the base, so GenerateSettings and GenerateDefaultTemplate can
        /// pick the first builder that supports the target media.
        /// </summary>
        readonly ITemplateBuilder[] _templateBuilders;
        readonly ISerializer _serializer;
        readonly IMarkerViewModelFactory _markerViewModelFactory;
        /// <summary>
        /// Per controller, the row offset Change added to every front component; Undo subtracts the
        /// same value.
        /// </summary>
        readonly IDictionary<IMarkerController, int> _rowBackup;
        /// <summary>
        /// Per controller, the text-area locus the components had before Change relabelled them;
        /// Undo writes it back.
        /// </summary>
        readonly IDictionary<IMarkerController, int> _locusBackup;
        /// <summary>
        /// Per controller, the components whose ColSpan Change grew by one (the last spanning cell
        /// of each row in the text-area locus); Undo shrinks them and then drops the entry.
        /// </summary>
        private readonly IDictionary<IMarkerController, List<IComponentSettings>> _generatedSettingsBackup;

        public PctMediaChanger(
            ITemplateBuilder[] templateBuilders,
            ISerializer serializer,
            IMarkerViewModelFactory markerViewModelFactory,
            IDefaultTemplateAdjustmentService defaultTemplateAdjustmentService)
            : base(templateBuilders, serializer, defaultTemplateAdjustmentService)
        {
            _templateBuilders = templateBuilders;
            _serializer = serializer;
            _markerViewModelFactory = markerViewModelFactory;
            _rowBackup = new Dictionary<IMarkerController, int>();
            _locusBackup = new Dictionary<IMarkerController, int>();
            _generatedSettingsBackup = new Dictionary<IMarkerController, List<IComponentSettings>>();
        }

        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IPctMediaDimension;
        }

        public void Change(MediaChangerInfo info, IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            // Without exactly one frame there is nothing to resize; SingleOrDefault also throws
            // when there are several.
            var frameSettingsOrigin = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (frameSettingsOrigin == null)
            {
                return;
            }

            // Saved before any mutation so Undo's RestoreFrameSettings can bring back the original
            // row and column ratios.
            StoreFrameSettings(controller, frameSettingsOrigin);

            var generatedSettings = GenerateSettings(info, source, target, deviceId);

            var frameSettingsForeign = generatedSettings.OfType<IFrameSettings>().SingleOrDefault();
            if (frameSettingsForeign == null)
            {
                return;
            }

            if (IsSupported(source.MediaDimension))
            {
                // Rewrites frameSettingsForeign.Rows in place, so UpdateFrame below copies the
                // already redistributed row ratios.
                AddNewRowsBeforeForeignMarker(info.Front, generatedSettings, frameSettingsForeign.Rows);
                // If the column counts differ, the row rework stays in the generated settings
                // only: the marker's frame and components are left untouched.
                if (frameSettingsOrigin.Columns.Count != frameSettingsForeign.Columns.Count)
                {
                    return;
                }

                UpdateFrame(frameSettingsOrigin, frameSettingsForeign);
                return;
            }

            // Non-PCT source: the generated frame gains a margin column on each side before it is
            // copied into the marker's frame.
            EnlargeColumns(frameSettingsForeign, info);
            AddNewRowsBeforeForeignMarker(info.Front, generatedSettings, frameSettingsForeign.Rows);
            UpdateFrame(frameSettingsOrigin, frameSettingsForeign);
            var locus = info.Front.TextArea.Locus;
            _locusBackup[controller] = locus;

            var locusOriginMax = controller.ViewModel.GetComponentsSettings().Front().Max(x => x.Locus);
            var locusMax = generatedSettings.Front().Max(x => x.Locus);
            _rowBackup[controller] = GetRowMove(source.MediaDimension);

            // Pushes every original component down by GetRowMove (0 or 1), leaving room for rows
            // the template places above it.
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x =>
            {
                x.Row += _rowBackup[controller];
            });

            // Widens the first column of the highest locus and shifts that locus's later columns
            // right by one.
            MoveColumns(controller, 1);

            // For each row of the text-area locus, takes the right-most cell with a positive span;
            // growing it by one fills the new right margin column.
            var wanted = controller.ViewModel.GetComponentsSettings()
                .Front()
                .Where(x => x.Locus == locus)
                .OrderBy(x => x.Row)
                .ThenBy(x => x.Col)
                .GroupBy(x => x.Row)
                .Select(x => x.Last(z => z.ColSpan > 0))
                .ToList();
            _generatedSettingsBackup[controller] = new List<IComponentSettings>(wanted);
            wanted.ForEach(x => x.ColSpan++);
            // Components outside the original highest locus move one column right, past the new
            // left margin column; MoveColumns has already handled that locus.
            controller.ViewModel.GetComponentsSettings().Front().Where(x => x.Locus != locusOriginMax).ForEach(x => x.Col++);
            // Moves the text-area components into the generated template's highest locus, so they
            // sit where the new layout expects its text.
            controller.ViewModel.GetComponentsSettings().Front().Where(x => x.Locus == locus).ForEach(x => x.Locus = locusMax);

            AddAddedComponentViewModels(controller, generatedSettings);
        }

        /// <summary>
        /// Groups the highest locus's components by column. The first group's ColSpan changes by
        /// colMove and every later group's Col changes by the same amount. For example, with
        /// columns 0,1,2 and colMove 1, column 0 spans one more cell and the others become 2 and 3;
        /// Undo passes -1 to reverse this.
        /// </summary>
        static void MoveColumns(IMarkerController x, int colMove)
        {
            var maxLocus = x.ViewModel.GetComponentsSettings().Front().Max(z => z.Locus);
            var columns = x.ViewModel.GetComponentsSettings().Front()
                .Where(z => z.Locus == maxLocus)
                .GroupBy(z => z.Col)
                .OrderBy(z => z.Key)
                .ToList();
            foreach (var column in columns.Skip(1))
            {
                column.AsEnumerable().ForEach(z => z.Col += colMove);
            }
            columns.First().AsEnumerable().ForEach(z => z.ColSpan += colMove);
        }

        public void Undo(IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            // Steps run in roughly the reverse order of Change; for a PCT source only the frame
            // needs restoring, since Change touched nothing else.
            var frameSettingsOrigin = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (frameSettingsOrigin == null)
            {
                return;
            }

            RestoreFrameSettings(controller, frameSettingsOrigin);
            if (IsSupported(source.MediaDimension))
            {
                return;
            }

            foreach (var item in AddedComponentViewModelsBackup[controller])
            {
                controller.ViewModel.ComponentsViewModel.Remove(item);
            }

            // After Change, this is the locus the text-area components were relabelled to.
            var locus = controller.ViewModel.GetComponentsSettings().Front().Max(x => x.Locus);

            controller.ViewModel.GetComponentsSettings().Front().Where(x => x.Locus != locus).ForEach(x => x.Col--);
            _generatedSettingsBackup[controller].Front().ForEach(x => x.ColSpan--);
            _generatedSettingsBackup.Remove(controller);

            MoveColumns(controller, -1);

            controller.ViewModel.GetComponentsSettings().Front().Where(x => x.Locus == locus).ForEach(x => x.Locus = _locusBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Row -= _rowBackup[controller]);
        }

        void AddAddedComponentViewModels(IMarkerController controller, IEnumerable<IComponentSettings> copysFrom)
        {
            // A later Change on the same controller re-adds the view models created the first time
            // instead of building new ones.
            if (AddedComponentViewModelsBackup.ContainsKey(controller))
            {
                controller.ViewModel.ComponentsViewModel.AddRange(AddedComponentViewModelsBackup[controller]);
                return;
            }

            // Lazily evaluated; it is enumerated again for each Contains check and reads the
            // current settings positions.
            var positions = controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>()
                .Select(x => new SettingsPosition(x.Row, x.Col, x.Area));

            // Only generated grid components whose (Row, Col, Area) is not already occupied get a
            // view model, so existing cells are never duplicated.
            var viewModels = copysFrom.OfType<IGridComponentSettings>()
                .Where(x => !positions.Contains(new SettingsPosition(x.Row, x.Col, x.Area)))
                .Select(x => _markerViewModelFactory.CreateComponentViewModelFor(x, controller.ViewModel.Marker, controller.ViewModel, false))
                .ToList();

            AddedComponentViewModelsBackup[controller] = viewModels;
            controller.ViewModel.ComponentsViewModel.AddRange(viewModels);
        }

        static void EnlargeColumns(IFrameSettings measures, MediaChangerInfo info)
        {
            // The first column is taken as the margin width. Inner columns are scaled to fit
            // between two margins: with a margin of 10 and text columns [50, 50], the factor is
            // (100 - 20) / 100 = 0.8, giving [10, 40, 40, 10].
            var firstColumn = measures.Columns[0];
            measures.Columns.Clear();
            var topBottom = (100 - firstColumn * 2) / 100;
            info.Front.GetColumnsFor(info.Front.TextArea).ForEach(x => measures.Columns.Add(x * topBottom));
            measures.Columns.Insert(0, firstColumn);
            measures.Columns.Add(firstColumn);
        }
        protected override IList<IComponentSettings> GenerateSettings(MediaChangerInfo info, IMedia source, IMedia target, int deviceId)
        {
            var columns = info.Front.GetColumnsFor(info.Front.TextArea);
            var diff = GetColumnDiff(columns, source.MediaDimension);
            var rows = info.Front.GetRowsFor(info.Front.TextArea);
            var columnsNum = columns.Length;
            var rowsNum = rows.Length;
            // The grid has as many rows and columns as the text area, and a back side only when
            // info.Back is present.
            var layoutModelGridModel = new LayoutGridModel(rowsNum, columnsNum, 0, 0, info.Back != null);
            // If no builder supports the target, the template is null and is passed on to the
            // serializer as such.
            var template = _templateBuilders.FirstOrDefault(x => x.IsSupported(target))?
                .BuildTemplate(target, deviceId, layoutModelGridModel, info.Back != null);
            return _serializer.Deserialize<IList<IComponentSettings>>(template);
        }
        /// <summary>
        /// True when the outer columns are equal and there are more than two columns, i.e. a layout
        /// with matching margin columns around an inner area.
        /// </summary>
        static bool IsDiffSupported(ICollection<decimal> columns)
        {
            var first = columns.First();
            var last = columns.Last();
            var isMoreThenTwoColumns = columns.Count > 2;
            return first == last && isMoreThenTwoColumns;

        }
        /// <summary>
        /// Returns 2, the two margin columns, only for a PCT source with such margins; otherwise 0.
        /// </summary>
        int GetColumnDiff(ICollection<decimal> columns, IMediaDimension mediaDimension)
        {
            if (!IsSupported(mediaDimension) || !IsDiffSupported(columns))
            {
                return 0;
            }

            return 2;
        }
        static void AddNewRowsBeforeForeignMarker(MediaChangerAreaInfo info, IList<IComponentSettings> generatedSettings, IList<decimal> rowsNewRatio)
        {
            var settingsFront = generatedSettings.Front().ToList();
            var locusMax = settingsFront.Max(x => x.Locus);
            // Rows the text will occupy in the generated layout; their ratios are replaced from
            // the old text area's proportions.
            var rowsNewLocus = GetRowIndexesForLocus(settingsFront, locusMax).ToList();
            var rowsOldRatio = GetPartialRatio(info.GetRowsFor(info.TextArea));
            // The first ratio is left alone, and the rest of the space is shared out again. For
            // example, with [10, 30, 30, 30] and old shares 0.5, 0.25, 0.25, the result is [10,
            // 45, 22.5, 22.5].
            var ratioDiffSum = rowsNewRatio.Skip(1).Sum();

            for (var i = 0; i < rowsNewLocus.Count; i++)
            {
                rowsNewRatio[i + 1] = ratioDiffSum * rowsOldRatio[i];
            }

            // Only a locus directly before the text area in LocusOrder gets extra rows; a text
            // area that comes first, or whose predecessor has no extra area info or only one row,
            // ends here.
            var locusIndex = info.LocusOrder.IndexOf(info.TextArea.Locus);
            if (locusIndex == 0)
            {
                return;
            }

            var locusAreaInfo = info.Extras.FirstOrDefault(x => x.Locus == info.LocusOrder[locusIndex - 1]);
            if (locusAreaInfo == null)
            {
                return;
            }

            var rowsOld = info.GetRowsFor(locusAreaInfo);
            if (rowsOld.Length == 1)
            {
                return;
            }
            var rowIndexesOld = GetRowIndexesForLocus(settingsFront, locusAreaInfo.Locus).ToList();

            // Makes room below the preceding locus: for example, if that locus ends at row 2 and
            // has 3 old rows, everything below row 2 moves down by 2.
            settingsFront.Where(x => x.Row > rowIndexesOld.Max()).ForEach(x => x.Row += rowsOld.Length - 1);

            if (rowsOld.Length - 1 > 0)
            {
                const int shift = 1;
                var last = rowIndexesOld.Max();
                var fields = settingsFront.Where(x => x.Row == last).ToList();
                var copies = new List<IGridComponentSettings>();
                // Fills the gap by cloning the last row's fields into rows last+1 ..
                // last+rowsOld.Length-1, each with a new Id.
                for (var j = last; j < last + rowsOld.Length - 1; j++)
                {
                    foreach (var field in fields)
                    {
                        var clone = (IGridComponentSettings)field.Clone();
                        clone.Id = Guid.NewGuid();
                        clone.Row = j + shift;
                        copies.Add(clone);
                    }
                }

                copies.ForEach(generatedSettings.Add);
            }

            // The space the preceding locus's rows had in the template is split again in the old
            // locus's own proportions.
            var totalRowsNewSum = rowIndexesOld.Select(x => rowsNewRatio[x]).Sum();
            var rowsNewLocusRatio = GetPartialRatio(rowsOld);
            var rowsOldRatioNew = new List<decimal>();
            for (var i = 0; i < rowsOld.Length; i++)
            {
                // Inserting at 0 builds the shares in reverse, for example [c, b, a]. Inserting
                // each of them at replaceStart below then restores the order a, b, c.
                rowsOldRatioNew.Insert(0, totalRowsNewSum * rowsNewLocusRatio[i]);
            }

            // Removing from the highest index down keeps the lower indexes valid while earlier
            // entries are removed.
            rowIndexesOld.Reverse();
            var replaceStart = rowIndexesOld.Min();
            foreach (var old in rowIndexesOld)
            {
                rowsNewRatio.RemoveAt(old);
            }

            foreach (var newRatio in rowsOldRatioNew)
            {
                rowsNewRatio.Insert(replaceStart, newRatio);
            }
        }

        /// <summary>
        /// Ladder, WM ladder and PCT sources need no row shift; any other dimension moves the
        /// existing components down one row.
        /// </summary>
        static int GetRowMove(IMediaDimension dimension)
        {
            if (dimension is ILadderMediaDimension)
            {
                return 0;
            }
            if (dimension is IWmLadderMediaDimension)
            {
                return 0;
            }
            if (dimension is IPctMediaDimension)
            {
                return 0;
            }

            return 1;
        }

        public override string GenerateDefaultTemplate(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
        {
            var settings = _serializer.Deserialize<IList<IComponentSettings>>(navigatorViewModelCore.DocumentTemplateContent);
            // Single throws unless the stored template has exactly one frame.
            var frameSettings = settings.OfType<IFrameSettings>().Single();
            var columnsNumDefault = frameSettings.ColumnsNumber;
            // A PCT source without matching margin columns keeps its template unchanged.
            if (IsSupported(source.MediaDimension) && !IsDiffSupported(frameSettings.Columns))
            {
                return navigatorViewModelCore.DocumentTemplateContent;
            }

            var rowsNum = CountEditableRows(settings, MarkerArea.Front);
            var columnDiff = GetColumnDiff(frameSettings.Columns, source.MediaDimension);
            // Subtracting the column diff drops the two margin columns when the source already
            // carried them; the default template never has a back side.
            var layoutModelGridModel = new LayoutGridModel(rowsNum, columnsNumDefault - columnDiff);
            return _templateBuilders.FirstOrDefault(x => x.IsSupported(target))?
                .BuildTemplate(target, navigatorViewModelCore.PrinterId, layoutModelGridModel, false);
        }
    }
}
