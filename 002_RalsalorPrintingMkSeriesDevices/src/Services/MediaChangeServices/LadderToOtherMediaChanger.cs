/*
 * Converts a marker layout from ladder media to any non-ladder media and back again. Change keeps
 * only the grid rows that hold components at the highest Locus, rescales their heights to fill 100
 * percent of the new frame, takes out components in other rows and renumbers the rest from row 0;
 * Undo reverses those steps. Both methods share per-controller state in the dictionaries below, so
 * Undo needs an earlier Change for the same controller. A second Change for a controller needs an
 * Undo in between, because the removed-components entry is added rather than overwritten. The back
 * area is handled like the front, but only for double-sided frames.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Prism;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices {
    public class LadderToOtherMediaChanger : LadderMediaChangerBase, ILadderMediaChanger {
        /// <summary>
        /// Lowest kept front row per controller; the back dictionary holds the same for the back
        /// area, or 0 when no back component qualified.
        /// </summary>
        private readonly Dictionary<IMarkerController, int> frontLengthDictionary;
        private readonly Dictionary<IMarkerController, int> backLengthDictionary;
        /// <summary>
        /// Ascending kept row numbers per controller: a row's index in this list is its row number
        /// after Change, and Undo maps back by indexing into the list.
        /// </summary>
        private readonly Dictionary<IMarkerController, List<int>> frontKeptRows;
        private readonly Dictionary<IMarkerController, List<int>> backKeptRows;

        /// <summary>
        /// Component view models that Change takes out, keyed by controller, for Undo to put back.
        /// </summary>
        private readonly Dictionary<IMarkerController, IList<IComponentViewModel>> removedComponents;
        public LadderToOtherMediaChanger(ISerializer serializer, ITemplateBuilder[] targetTemplateBuilders)
            : base(serializer, targetTemplateBuilders) {
            removedComponents = new Dictionary<IMarkerController, IList<IComponentViewModel>>();
            frontLengthDictionary = new Dictionary<IMarkerController, int>();
            backLengthDictionary = new Dictionary<IMarkerController, int>();
            frontKeptRows = new Dictionary<IMarkerController, List<int>>();
            backKeptRows = new Dictionary<IMarkerController, List<int>>();
        }

        /// <summary>
        /// Applies only when leaving a ladder: the source must be a ladder dimension and the target
        /// any other kind.
        /// </summary>
        public bool IsSupported(IMediaDimension source, IMediaDimension target) {
            return !(target is ILadderMediaDimension) && source is ILadderMediaDimension;
        }

        public void Change(IMarkerController controller, IMedia source, IMedia target, int deviceId) {
            //calculate new media Frame settings
            Dictionary<int, decimal> colLengthDictionary = new Dictionary<int, decimal>();
            Dictionary<int, decimal> colLengthBackDictionary = new Dictionary<int, decimal>();

            var settings = controller.ViewModel.GetComponentsSettings();
            // SingleOrDefault throws if more than one frame settings object exists; with none,
            // Change returns below without touching any state.
            var currentSettings = settings.OfType<IFrameSettings>().SingleOrDefault();
            var currentDoubleSettings = currentSettings as IDoubleSideFrameSettings;
            if (currentSettings == null) return;
            int backColumns = 0;
            if (currentDoubleSettings != null) {
                backColumns = currentDoubleSettings.BackColumns.Count;
                colLengthBackDictionary =
                    GetColLengthDictionaryFor(
                        settings.OfType<IGridComponentSettings>().Where(
                            x => x.Area == MarkerArea.Back).ToList(),
                        currentDoubleSettings.BackRows);
                // An empty back map records 0 here and an empty kept-row list, so every back grid
                // component is removed further down.
                backLengthDictionary[controller] =
                    colLengthBackDictionary.Count == 0 ? 0 : colLengthBackDictionary.Keys.Min();
                backKeptRows[controller] = colLengthBackDictionary.Keys.OrderBy(r => r).ToList();
            }

            //takes more nessacery width and normalize it to 100%
            colLengthDictionary = GetColLengthDictionaryFor(
                settings.OfType<IGridComponentSettings>().Where(
                    x => x.Area == MarkerArea.Front).ToList(),
                currentSettings.Rows);
            frontLengthDictionary[controller] = colLengthDictionary.Keys.Min();
            frontKeptRows[controller] = colLengthDictionary.Keys.OrderBy(r => r).ToList();

            // Generated before anything on the controller changes, so if it yields no frame
            // settings the return below leaves the layout untouched, though the kept-row entries
            // above are already stored.
            IList<IComponentSettings> newMediaSettings = GenerateComponentSettingsForMedia(
                controller.ViewModel.GetComponentsSettings(),
                target, deviceId, colLengthDictionary.Count,
                colLengthBackDictionary.Count, currentSettings.ColumnsNumber, backColumns);

            var currentFrameSettings = newMediaSettings.OfType<IFrameSettings>().SingleOrDefault();
            var currentDoubleFrameSettings = currentFrameSettings as IDoubleSideFrameSettings;
            if (currentFrameSettings == null) return;

            // Runs before CopySettingsTo overwrites currentSettings, so it receives the ladder
            // frame as it was.
            BackupFrameSettings(controller, currentSettings);

            // Kept row heights become the leading entries of the new Rows list, in ascending row
            // order.
            GetNormalizedRows(colLengthDictionary, currentFrameSettings.Rows);

            // Column widths are carried over unchanged; only rows are rescaled.
            currentFrameSettings.Columns.Clear();
            currentSettings.Columns.ForEach(x => currentFrameSettings.Columns.Add(x));

            // If either the old or the new frame is single-sided, only front settings are copied
            // and back rows are not normalized.
            if (currentDoubleSettings == null || currentDoubleFrameSettings == null) {
                currentFrameSettings.CopySettingsTo(currentSettings);
            } else {
                // Skipped when no back row qualified, which also avoids dividing by a zero sum.
                if (colLengthBackDictionary.Count > 0)
                    GetNormalizedRows(colLengthBackDictionary, currentDoubleFrameSettings.BackRows);

                currentDoubleFrameSettings.BackColumns.Clear();
                currentDoubleSettings.BackColumns.ForEach(
                    x => currentDoubleFrameSettings.BackColumns.Add(x));

                currentDoubleFrameSettings.CopySettingsTo(currentDoubleSettings);
            }

            //remove components outside the kept rows (front and back)
            List<IComponentViewModel> removed = new List<IComponentViewModel>();
            // Only grid components are candidates; with kept front rows 3 and 4, a front component
            // in row 1 is collected here.
            removed.AddRange(controller.ViewModel.ComponentsViewModel.Where(
                x => {
                    var gridItemSettings = x.Settings as IGridComponentSettings;
                    return gridItemSettings != null && gridItemSettings.Area == MarkerArea.Front &&
                        !colLengthDictionary.Keys.Contains(gridItemSettings.Row);
                }));
            removed.AddRange(controller.ViewModel.ComponentsViewModel.Where(
                x => {
                    var gridItemSettings = x.Settings as IGridComponentSettings;
                    return gridItemSettings != null && gridItemSettings.Area == MarkerArea.Back &&
                        !colLengthBackDictionary.Keys.Contains(gridItemSettings.Row);
                }));
            // Add throws if this controller still has removed components from an earlier Change
            // that was not undone.
            removedComponents.Add(controller, removed);
            // Removal happens after both queries have been copied into a list, so the collection
            // is not modified while it is being enumerated.
            foreach (var viewModel in removed) {
                controller.ViewModel.ComponentsViewModel.Remove(viewModel);
            }

            // Kept rows are renumbered consecutively from row 0; this runs after removal so
            // only kept components are moved.
            controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().Where(
                x => x.Area == MarkerArea.Front)
                .ForEach(x => x.Row = frontKeptRows[controller].IndexOf(x.Row));
            // With kept back rows 2 and 5, rows 2 and 5 become 0 and 1.
            controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().Where(
                x => x.Area == MarkerArea.Back).ForEach(x => x.Row = backKeptRows[controller].IndexOf(x.Row));

            //reassing components locus to front or back
            controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().ForEach(
                x => x.Locus = 0);
        }

        /// <summary>
        /// Relies on the kept rows and removed components stored by Change for this controller;
        /// without a prior Change the lookups throw KeyNotFoundException.
        /// </summary>
        public void Undo(IMarkerController controller, IMedia source, IMedia target, int printerId) {
            var settings = controller.ViewModel.GetComponentsSettings();
            var currentSettings = settings.OfType<IFrameSettings>().SingleOrDefault();
            // Without frame settings Undo returns before restoring anything, and the removed
            // components stay stored.
            if (currentSettings == null) return;
            // The frame is restored before the rows are remapped, so the Locus values below read
            // the restored row counts.
            RestoreFrameSettings(controller, currentSettings);

            // Front rows are mapped back by index: with kept rows [3, 4], row 1 returns to row 4.
            if (currentSettings != null) {
                //reassing components locus
                controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().Where(
                    x => x.Area == MarkerArea.Front)
                    .ForEach(x => x.Row = frontKeptRows[controller][x.Row]);

                // Every front component gets the same Locus, equal to the restored front row
                // count.
                controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().Where(
                x => x.Area == MarkerArea.Front)
                .ForEach(x => x.Locus = currentSettings.RowsNumber);
            }

            var currentDoubleSettings = currentSettings as IDoubleSideFrameSettings;

            if (currentDoubleSettings != null) {
                // Back rows are mapped back the same way; the back Locus becomes the restored back
                // row count.
                controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().Where(
                x => x.Area == MarkerArea.Back).ForEach(x => x.Row = backKeptRows[controller][x.Row]);

                controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().Where(
                x => x.Area == MarkerArea.Back).ForEach(x => x.Locus = currentDoubleSettings.BackRows.Count);
            }

            // Re-added only after remapping, so these components, which were never renumbered,
            // keep their original rows and Locus.
            controller.ViewModel.ComponentsViewModel.AddRange(removedComponents[controller]);
            // Clearing the entry lets a later Change add again for this controller; the kept-row
            // lists stay until Change overwrites them.
            removedComponents.Remove(controller);
        }

        /// <summary>
        /// Writes each kept row's share of 100 into result in ascending key order. Example: {3: 20,
        /// 4: 30} sums to 50, so the modifier is 2, giving result[0] = 40 and result[1] = 60. A
        /// zero sum throws DivideByZeroException, and result must already hold at least as many
        /// entries as the map.
        /// </summary>
        private static void GetNormalizedRows(IDictionary<int, decimal> rowLengthDictionary, IList<decimal> result) {
            decimal modifier = 100 / rowLengthDictionary.Values.Sum();

            int i = 0;
            foreach (var value in rowLengthDictionary.Keys.OrderBy(x => x)) {
                result[i++] = rowLengthDictionary[value] * modifier;
            }
        }

        /// <summary>
        /// Keeps only rows holding components at the highest Locus, mapped to their heights in
        /// rows. Returns an empty map for an empty component list or
        /// if none qualify. Example: components at Locus 2 in rows 3 and 4 give {3: rows[3], 4:
        /// rows[4]}.
        /// </summary>
        private static Dictionary<int, decimal> GetColLengthDictionaryFor(IList<IGridComponentSettings> componentsSettings, IList<decimal> rows) {
            Dictionary<int, decimal> result = new Dictionary<int, decimal>();
            if (componentsSettings.Count == 0) return result;
            var max = componentsSettings.Max(x => x.Locus);
            // Several components in one row yield a single entry through Distinct.
            var selects = componentsSettings.Where(x => x.Locus == max).Select(x => x.Row).Distinct();

            foreach (var row in selects) {
                result[row] = rows[row];
            }

            return result;
        }
    }
}
