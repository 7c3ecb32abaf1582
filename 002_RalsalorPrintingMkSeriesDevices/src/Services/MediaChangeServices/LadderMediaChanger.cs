/*
 * Reworks a marker's component layout when its media changes to a ladder dimension, and reverses
 * that work on undo. Change saves the marker's frame settings and builds target settings through
 * the base class. It rescales the target frame rows for each locus and applies that frame. Unless
 * the source was already ladder media, it also shifts rows and columns, remaps the largest locus
 * on each side and adds view models for components the marker lacks. Undo reads the per-controller
 * dictionaries that Change filled, so Change must run first for the same controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services.MediaChangeServices;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using MarkerArea = Ralsalor.Core.MarkerComponents.MarkerArea;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
    public class LadderMediaChanger : MediaChangerBase, IMediaChanger
    {
        private readonly IMarkerViewModelFactory _markerViewModelFactory;
        /// <summary>
        /// Holds the marker's largest front locus from before Change remapped it, so Undo can write
        /// it back.
        /// </summary>
        private readonly Dictionary<IMarkerController, int> _addedLocusFrontBackup = new Dictionary<IMarkerController, int>();
        /// <summary>
        /// Has an entry only after a Change whose target frame was double-sided; Undo checks this
        /// key to decide whether to revert the back side.
        /// </summary>
        private readonly Dictionary<IMarkerController, int> _addedLocusBackBackup = new Dictionary<IMarkerController, int>();

        public LadderMediaChanger(ITemplateBuilder[] templateBuilders, ISerializer serializer,
            IMarkerViewModelFactory markerViewModelFactory, IDefaultTemplateAdjustmentService defaultTemplateAdjustmentService)
            : base(templateBuilders, serializer, defaultTemplateAdjustmentService)
        {
            _markerViewModelFactory = markerViewModelFactory;
        }

        public bool IsSupported(IMediaDimension dimension)
        {
            // Besides answering callers, this is used with the source dimension to skip
            // normalisation when the media was already ladder.
            return dimension is ILadderMediaDimension;
        }

        public void Change(MediaChangerInfo info, IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            // SingleOrDefault throws if there is more than one frame setting, and a marker with no
            // frame is left unchanged.
            var front = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (front == null)
            {
                return;
            }
            // Saved before any settings are generated or altered, so that Undo can pass the same
            // controller to RestoreFrameSettings.
            StoreFrameSettings(controller, front);
            var settingsList = GenerateSettings(info, source, target, deviceId);
            var frame = settingsList.OfType<IFrameSettings>().SingleOrDefault();
            if (frame == null)
            {
                return;
            }
            UpdateColumns(frame, info);
            // UpdateLoci rewrites frame.Rows in place; the back rows are only recomputed for a
            // double-sided frame.
            UpdateLoci(info.Front, settingsList.Front().ToList(), frame.Rows);
            var frameDouble = frame as IDoubleSideFrameSettings;
            if (frameDouble != null)
            {
                UpdateLoci(info.Back, settingsList.Back().ToList(), frameDouble.BackRows);
            }

            // Runs only after both sides' rows are final.
            UpdateFrame(front, frame);

            // A ladder source needs no offsets or locus remap, and AddMissingComponents is not
            // called either.
            if (IsSupported(source.MediaDimension))
            {
                return;
            }

            var maxFrontLocusA = controller.ViewModel.GetComponentsSettings().Front().Max(x => x.Locus);
            var maxFrontLocusT = settingsList.Front().Select(x => x.Locus).Max();
            // Row offset for the source kind; for example, a front area on a dimension that
            // matches none of the checked interfaces gives 1.
            var actualIndex = GetRowsIndex(source.MediaDimension, info.Front.Area);

            // Components on this largest front locus are later moved to the target's largest locus
            // (maxFrontLocusT).
            _addedLocusFrontBackup[controller] = maxFrontLocusA;

            // Example: text positions in columns 2 and 3 with offset 1 shift every front component
            // one row down and two columns left.
            FrontColumnNormalizerBackup[controller] = info.Front.TextArea.Positions.Min(x => x.Column);
            FrontRowNormalizerBackup[controller] = actualIndex;

            //normalise 
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Row += (FrontRowNormalizerBackup[controller]));
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Col -= (FrontColumnNormalizerBackup[controller]));

            //change font size
            controller.ViewModel.GetComponentsSettings().Front().Where(x => x.Locus == _addedLocusFrontBackup[controller]).ForEach(x => x.Locus = maxFrontLocusT);

            if (frame is IDoubleSideFrameSettings)
            {
                var addColumnBackAbsolute = info.Back.TextArea.Positions.Min(x => x.Column);
                // addRowBackAbsolute holds the marker's largest back locus and maxBackLocusA the
                // generated settings' largest back locus, mirroring the front pair.
                var addRowBackAbsolute = controller.ViewModel.GetComponentsSettings().Back().Max(x => x.Locus);
                var maxBackLocusA = settingsList.Back().Select(x => x.Locus).Max();
                var addedLocusBack = GetRowsIndex(source.MediaDimension, info.Back.Area);

                _addedLocusBackBackup[controller] = addRowBackAbsolute;
                BackColumnNormalizerBackup[controller] = addColumnBackAbsolute;
                BackRowNormalizerBackup[controller] = addedLocusBack;

                controller.ViewModel.GetComponentsSettings().Back().ForEach(x => x.Row += (BackRowNormalizerBackup[controller]));
                controller.ViewModel.GetComponentsSettings().Back().ForEach(x => x.Col -= (BackColumnNormalizerBackup[controller]));

                //change font size
                controller.ViewModel.GetComponentsSettings().Back().Where(x => x.Locus == _addedLocusBackBackup[controller]).ForEach(x => x.Locus = maxBackLocusA);
            }
            else
            {
                // Dropping a stale entry from an earlier Change stops Undo from reverting a back
                // side that this call never touched.
                _addedLocusBackBackup.Remove(controller);
            }
            AddMissingComponents(controller, settingsList);
        }

        public void Undo(IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            var front = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            if (front == null)
            {
                return;
            }

            // Restored first, even when the source was ladder media and nothing else needs
            // reverting.
            RestoreFrameSettings(controller, front);

            if (IsSupported(source.MediaDimension))
            {
                return;
            }

            foreach (var removedMarker in AddedComponentViewModelsBackup[controller])
            {
                controller.ViewModel.ComponentsViewModel.Remove(removedMarker);
            }
            // Components now on the largest front locus get back the locus stored by Change, the
            // inverse of the remap there.
            var maxFrontLocusA = controller.ViewModel.GetComponentsSettings().Front().Max(x => x.Locus);

            //change back font size
            controller.ViewModel.GetComponentsSettings().Front().Where(x => x.Locus == maxFrontLocusA).ForEach(x => x.Locus = _addedLocusFrontBackup[controller]);

            //normalise back
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Row -= FrontRowNormalizerBackup[controller]);
            // Uses the same stored offsets as Change, with opposite signs.
            controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Col += FrontColumnNormalizerBackup[controller]);

            if (_addedLocusBackBackup.ContainsKey(controller))
            {
                // Same inverse locus swap and shifts as the front, using the back-side backups.
                var removeColumnBack = controller.ViewModel.GetComponentsSettings().Back().Max(x => x.Locus);
                controller.ViewModel.GetComponentsSettings().Back().Where(x => x.Locus == removeColumnBack).ForEach(x => x.Locus = _addedLocusBackBackup[controller]);

                controller.ViewModel.GetComponentsSettings().Back().ForEach(x => x.Row -= BackRowNormalizerBackup[controller]);
                controller.ViewModel.GetComponentsSettings().Back().ForEach(x => x.Col += BackColumnNormalizerBackup[controller]);
            }
        }

        /// <summary>
        /// Adds new component view models based on new components settings
        /// </summary>
        private void AddMissingComponents(IMarkerController controller, IEnumerable<IComponentSettings> settings)
        {
            // On a repeated Change for the same controller, the view models created the first time
            // are added again instead of new ones being made.
            if (AddedComponentViewModelsBackup.ContainsKey(controller))
            {
                controller.ViewModel.ComponentsViewModel.AddRange(AddedComponentViewModelsBackup[controller]);
                return;
            }

            // Positions the marker already occupies; each generated grid setting whose row, column
            // and area match none of them gets a new view model.
            var missingPositions = controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().Select(x => new SettingsPosition(x.Row, x.Col, x.Area));
            var missingComponents =
                settings.OfType<IGridComponentSettings>().Where(x => !missingPositions.Contains(new SettingsPosition(x.Row, x.Col, x.Area))).Select(
                    x => _markerViewModelFactory.CreateComponentViewModelFor(x, controller.ViewModel.Marker, controller.ViewModel, false)).ToList();

            AddedComponentViewModelsBackup[controller] = missingComponents;
            controller.ViewModel.ComponentsViewModel.AddRange(missingComponents);
        }

        private static void UpdateLoci(MediaChangerAreaInfo areaInfo, IList<IGridComponentSettings> loci, IList<decimal> outputRows)
        {
            // The rows that belong to the largest locus are redistributed according to the text
            // area's row ratio.
            var maxLocus = loci.Max(x => x.Locus);
            var locusIndexes = GetRowIndexesForLocus(loci, maxLocus).ToList();
            IList<decimal> ratio = GetPartialRatio(areaInfo.GetRowsFor(areaInfo.TextArea));
            // Their combined height stays the same. Example: heights 10 and 20 sum to 30, so
            // ratios 0.25 and 0.75 would give 7.5 and 22.5.
            var sum = locusIndexes.Select(x => outputRows[x]).Sum();
            for (var i = 0; i < locusIndexes.Count; i++)
                outputRows[locusIndexes[i]] = sum * ratio[i];
            // Column-only extras add no rows, so only row extras are expanded here.
            if (!areaInfo.IsColumnExtrasOnly)
            {
                foreach (var extra in areaInfo.Extras)
                {
                    var addedRows = areaInfo.GetRowsFor(extra);
                    // A single-row extra keeps its existing row.
                    if (addedRows.Length == 1)
                    {
                        continue;
                    }
                    var extraLocusIndexes = GetRowIndexesForLocus(loci, extra.Locus).ToList();
                    if (extraLocusIndexes.Count == 0)
                    {
                        continue;
                    }
                    // Grid components below the extra move down by the number of rows added; three
                    // rows for one extra add 2.
                    loci.Where(x => x.Row > extraLocusIndexes.Max()).ForEach(loc => loc.Row += (addedRows.Length - 1));
                    var sumE = extraLocusIndexes.Select(x => outputRows[x]).Sum();
                    var ratioE = GetPartialRatio(addedRows);
                    var reverseRatioE = new List<decimal>();
                    // Inserting at position 0 stores the values reversed, so that inserting each
                    // one at the same index later restores their order.
                    for (int i = 0; i < addedRows.Length; i++)
                    {
                        reverseRatioE.Insert(0, sumE * ratioE[i]);
                    }
                    // Removing rows from the highest index down keeps the lower indexes valid when
                    // they arrive in ascending order.
                    extraLocusIndexes.Reverse();
                    // The minimum does not depend on the reversal, and the new rows are inserted
                    // where the extra's first row was.
                    var insertLocusIndex = extraLocusIndexes.Min();
                    foreach (var rowIndex in extraLocusIndexes)
                    {
                        outputRows.RemoveAt(rowIndex);
                    }
                    foreach (var rowIndex in reverseRatioE)
                    {
                        outputRows.Insert(insertLocusIndex, rowIndex);
                    }
                }
            }
        }

        /// <summary>
        /// The checks run in order, so a dimension matching more than one interface gets the value
        /// of its first match. Ladder and Pct dimensions give 0, WmLadder gives 0 for the front and
        /// 1 for the back, and any other dimension gives 1 and 2.
        /// </summary>
        private static int GetRowsIndex(IMediaDimension dimension, int area)
        {
            if (dimension is ILadderMediaDimension)
            {
                return 0;
            }
            if (dimension is IWmLadderMediaDimension)
            {
                return area == MarkerArea.Front ? 0 : 1;
            }
            if (dimension is IPctMediaDimension)
            {
                return 0;
            }
            return area == MarkerArea.Front ? 1 : 2;
        }
    }
}
