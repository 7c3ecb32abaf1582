/*
 * Adapts a marker's component layout when its media changes to the dimension this changer
 * supports, and reverses that on undo. Change reads the current frame settings, has the base class
 * generate template settings for the target, resizes columns and redistributes row heights in the
 * template frame, then copies that frame onto the current one. When the source is of another
 * dimension, it also takes out the components in extra areas, shifts the remaining rows and
 * columns by stored offsets, remaps the highest locus to the template's, and adds view models for
 * unoccupied template cells. Offsets, loci and view models are kept per controller, here and in
 * base-class dictionaries, so Undo for a controller expects Change to have stored them first.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices;

using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services.MediaChangeServices;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;

/// <summary>
/// Represents a media changer that changes the media from a source media to a ladder media composed of 2 media.
/// </summary>
public class WmLadderMediaChanger : MediaChangerBase, IMediaChanger
{
    private readonly IMarkerViewModelFactory markerViewModelFactory;
    /// <summary>
    /// Highest front locus among the controller's components before Change remapped it, so Undo can
    /// map the template's highest locus back to it.
    /// </summary>
    private readonly Dictionary<IMarkerController, int> richColumnComponentLocus;
    /// <summary>
    /// Same as the front entry but for the back side; an entry exists only when the last Change
    /// produced a double-sided frame, and Undo uses its presence to decide whether to restore the
    /// back.
    /// </summary>
    private readonly Dictionary<IMarkerController, int> richColumnComponentBackLocus;

    /// <summary>
    /// Initializes a new instance of the <see cref="WmLadderMediaChanger"/> class.
    /// </summary>
    /// <param name="templateBuilders">
    /// The template builders.
    /// </param>
    /// <param name="serializer">
    /// The serializer.
    /// </param>
    /// <param name="markerViewModelFactory">
    /// The marker View Model Factory.
    /// </param>
    /// <param name="defaultTemplateAdjustmentService">
    /// The default Template Adjustment Service.
    /// </param>
    public WmLadderMediaChanger(
        ITemplateBuilder[] templateBuilders,
        Norbeza.Infrastructure.Serializers.ISerializer serializer,
        IMarkerViewModelFactory markerViewModelFactory,
        IDefaultTemplateAdjustmentService defaultTemplateAdjustmentService)
        : base(templateBuilders, serializer, defaultTemplateAdjustmentService)
    {
        this.markerViewModelFactory = markerViewModelFactory;
        this.richColumnComponentLocus = new Dictionary<IMarkerController, int>();
        this.richColumnComponentBackLocus = new Dictionary<IMarkerController, int>();
    }

    /// <summary>
    /// Check if the changer is supported by the media dimension.
    /// </summary>
    /// <param name="dimension">Media dimension.</param>
    /// <returns>True if supported otherwise false.</returns>
    public bool IsSupported(IMediaDimension dimension)
    {
        // Only this dimension is supported; Change and Undo also call this on the source to skip
        // component rearranging when the marker already uses this layout.
        return dimension is IWmLadderMediaDimension;
    }

    /// <summary>
    /// Adjust settings based on source and target media.
    /// </summary>
    /// <param name="info">The media changer information.</param>
    /// <param name="controller">The marker controller.</param>
    /// <param name="source">The source media.</param>
    /// <param name="target">The target media.</param>
    /// <param name="deviceId">The PTL id.</param>
    public void Change(
        MediaChangerInfo info,
        IMarkerController controller,
        IMedia source,
        IMedia target,
        int deviceId)
    {
        // Sets the frame.
        var frameSettings = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
        // Without exactly one frame setting there is nothing to adapt, and nothing is stored for
        // this controller.
        if (frameSettings == null)
        {
            return;
        }

        // Saved before the frame is overwritten so that Undo can restore it through
        // RestoreFrameSettings.
        this.StoreFrameSettings(controller, frameSettings);

        // Generates the settings by the template builder
        var templateSettings = this.GenerateSettings(info, source, target, deviceId);
        var newFrameSettings = templateSettings.OfType<IFrameSettings>().SingleOrDefault();

        if (newFrameSettings == null)
        {
            return;
        }

        // Row and column sizes are edited on the template frame first, and only then copied onto
        // the current frame.
        UpdateColumns(newFrameSettings, info);
        UpdateRowDistances(info.Front, templateSettings.Front().ToList(), newFrameSettings.Rows);

        // Back rows are redistributed only for double-sided frames; a single-sided frame has no
        // back row list.
        if (newFrameSettings is IDoubleSideFrameSettings ds)
        {
            UpdateRowDistances(info.Back, templateSettings.Back().ToList(), ds.BackRows);
        }

        UpdateFrame(frameSettings, newFrameSettings);

        // A source already in this dimension needs only the frame update; its components stay
        // where they are.
        if (this.IsSupported(source.MediaDimension))
        {
            return;
        }

        // The highest front locus now and in the template identify the column that gets remapped
        // after the shift.
        var lastColumnLocus = controller.ViewModel.GetComponentsSettings().Front().Max(x => x.Locus);
        var newColumnLocus = templateSettings.Front().Select(x => x.Locus).Max();
        // Row offset depends on the source dimension; for example a ladder source gives 0 for the
        // front area and -1 otherwise.
        var columnRowIndex = GetWMRowIndex(source.MediaDimension, info.Front.Area);

        this.richColumnComponentLocus[controller] = lastColumnLocus;
        this.FrontRowNormalizerBackup[controller] = columnRowIndex;
        // Subtracting the smallest text-area column puts that column at 0; for example, text area
        // columns 2 and 3 become 0 and 1.
        this.FrontColumnNormalizerBackup[controller] = info.Front.TextArea.Positions.Min(x => x.Column);
        // Extras are removed before the shift so that the row and column offsets below apply only
        // to the components that remain.
        this.MoveSettingsToWMTextArea(info.Front, controller);

        controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Row += this.FrontRowNormalizerBackup[controller]);
        controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Col -= this.FrontColumnNormalizerBackup[controller]);
        // Components on the old highest locus move to the template's highest locus, which Undo
        // reverses by matching the highest locus again.
        controller.ViewModel.GetComponentsSettings().Front().Where(x => x.Locus == this.richColumnComponentLocus[controller]).ForEach(x => x.Locus = newColumnLocus);
        if (newFrameSettings is IDoubleSideFrameSettings)
        {
            var backLastColumnLocus = controller.ViewModel.GetComponentsSettings().Back().Max(x => x.Locus);
            var backNewColumnLocus = templateSettings.Back().Select(x => x.Locus).Max();
            var backColumnRowIndex = GetWMRowIndex(source.MediaDimension, info.Back.Area);

            this.richColumnComponentBackLocus[controller] = backLastColumnLocus;
            this.BackRowNormalizerBackup[controller] = backColumnRowIndex;
            this.BackColumnNormalizerBackup[controller] = info.Back.TextArea.Positions.Min(x => x.Column);
            this.MoveSettingsToWMTextArea(info.Back, controller);

            controller.ViewModel.GetComponentsSettings().Back().ForEach(x => x.Row += this.BackRowNormalizerBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Back().ForEach(x => x.Col -= this.BackColumnNormalizerBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Back().Where(x => x.Locus == this.richColumnComponentBackLocus[controller]).ForEach(x => x.Locus = backNewColumnLocus);
        }
        else
        {
            // Dropping the entry tells Undo that no back changes were made for this controller.
            this.richColumnComponentBackLocus.Remove(controller);
        }

        // Runs after the shifts so that the occupied positions it compares against are already in
        // template coordinates.
        this.AddWMRowForArea(controller, templateSettings);
    }

    private void MoveSettingsToWMTextArea(
        MediaChangerAreaInfo x,
        IMarkerController controller)
    {
        var addedComponentsViewModels = new List<IComponentViewModel>();
        foreach (var extraInfo in x.Extras)
        {
            // A view model is picked when its grid settings' position appears in an extra area's
            // position list.
            addedComponentsViewModels.AddRange(controller.ViewModel.ComponentsViewModel.Where(cvm =>
                cvm.Settings is IGridComponentSettings settings && extraInfo.Positions.Contains(
                    new SettingsPosition(settings))));
        }

        // Front and back calls both append to one list per controller, so it is created only on
        // first use.
        if (!this.RemovedComponentViewModelsBackup.ContainsKey(controller))
        {
            this.RemovedComponentViewModelsBackup[controller] = new List<IComponentViewModel>();
        }

        this.RemovedComponentViewModelsBackup[controller].AddRange(addedComponentsViewModels);

        foreach (var viewModel in addedComponentsViewModels)
        {
            controller.ViewModel.ComponentsViewModel.Remove(viewModel);
        }
    }

    /// <summary>
    /// Restore settings based on source and target media.
    /// </summary>
    /// <param name="controller">The marker controller.</param>
    /// <param name="source">The source media.</param>
    /// <param name="target">The target media.</param>
    /// <param name="deviceId">The PTL id.</param>
    public void Undo(
        IMarkerController controller,
        IMedia source,
        IMedia target,
        int deviceId)
    {
        // Frame restoration comes first and happens for every source; the component steps below
        // run only if Change did them.
        var frameSettings = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
        if (frameSettings == null)
        {
            return;
        }

        this.RestoreFrameSettings(controller, frameSettings);

        if (this.IsSupported(source.MediaDimension))
        {
            return;
        }

        // Removes the template view models that AddWMRowForArea added, before the loci are
        // scanned, so they do not count toward the highest locus.
        foreach (var componentViewModel in this.AddedComponentViewModelsBackup[controller])
        {
            controller.ViewModel.ComponentsViewModel.Remove(componentViewModel);
        }

        // After the added components are gone, the highest front locus is taken to be the one
        // Change assigned, and it is mapped back to the stored value.
        var backLocus = controller.ViewModel.GetComponentsSettings().Front().Max(x => x.Locus);
        controller.ViewModel.GetComponentsSettings().Front().Where(x => x.Locus == backLocus).ForEach(x => x.Locus = this.richColumnComponentLocus[controller]);

        // Reverses the offsets added and subtracted in Change, using the same stored values.
        controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Row -= this.FrontRowNormalizerBackup[controller]);
        controller.ViewModel.GetComponentsSettings().Front().ForEach(x => x.Col += this.FrontColumnNormalizerBackup[controller]);
        if (this.richColumnComponentBackLocus.ContainsKey(controller))
        {
            var backBackLocus = controller.ViewModel.GetComponentsSettings().Back().Max(x => x.Locus);
            controller.ViewModel.GetComponentsSettings().Back().Where(x => x.Locus == backBackLocus).ForEach(x => x.Locus = this.richColumnComponentBackLocus[controller]);

            controller.ViewModel.GetComponentsSettings().Back().ForEach(x => x.Row -= this.BackRowNormalizerBackup[controller]);
            controller.ViewModel.GetComponentsSettings().Back().ForEach(x => x.Col += this.BackColumnNormalizerBackup[controller]);
        }
    }

    private void AddWMRowForArea(IMarkerController controller, IEnumerable<IComponentSettings> templateSettings)
    {
        // On a repeated change the view models created the first time are added again instead of
        // new ones being built.
        if (this.AddedComponentViewModelsBackup.TryGetValue(controller, out var addedForController))
        {
            controller.ViewModel.ComponentsViewModel.AddRange(addedForController);
            return;
        }

        // Occupied cells are keyed by row, column and area; the query runs again on each Contains
        // call below.
        var positions = controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().Select(
            x => new SettingsPosition(x.Row, x.Col, x.Area));

        // Template cells with no existing component at the same position get new view models.
        var newColumn = templateSettings.OfType<IGridComponentSettings>().Where(
                x => !positions.Contains(
                    new SettingsPosition(x.Row, x.Col, x.Area)))
            .Select(x => this.markerViewModelFactory.CreateComponentViewModelFor(
                x,
                controller.ViewModel.Marker,
                controller.ViewModel,
                false)).ToList();
        // Stored so that Undo can remove exactly these view models and a later Change can reuse
        // them.
        this.AddedComponentViewModelsBackup[controller] = newColumn;
        controller.ViewModel.ComponentsViewModel.AddRange(newColumn);
    }

    private static void UpdateRowDistances(
        MediaChangerAreaInfo x,
        IList<IGridComponentSettings> newFrontSettings,
        IList<decimal> newRows)
    {
        // The highest locus in the template side marks the column whose rows take the text area's
        // proportions.
        var newRiches = newFrontSettings.Max(y => y.Locus);

        var columnRowIndexes = MediaChangerBase.GetRowIndexesForLocus(newFrontSettings, newRiches).ToList();
        // Ratios come from the text-area rows in the media changer info and are indexed in step
        // with the column's row indexes.
        var columnRowDistance = MediaChangerBase.GetPartialRatio(x.GetRowsFor(x.TextArea));
        var originalColumnRows = columnRowIndexes.Select(c => newRows[c]).Sum();
        // Each column row gets the column's total height times its ratio; with two rows totalling
        // 40 and ratios 0.5 and 0.5, both become 20.
        for (var i = 0; i < columnRowIndexes.Count; i++)
        {
            newRows[columnRowIndexes[i]] = originalColumnRows * columnRowDistance[i];
        }

        // When only the column has extras, no extra area rows are split.
        if (x.IsColumnExtrasOnly)
        {
            return;
        }

        foreach (var locusArea in x.Extras)
        {
            var rows = x.GetRowsFor(locusArea);
            // An area spanning one row needs no split.
            if (rows.Length == 1)
            {
                continue;
            }

            var areaRowIndexes = MediaChangerBase.GetRowIndexesForLocus(newFrontSettings, locusArea.Locus).ToList();
            // Components below the area move down by the extra rows the split adds; splitting one
            // row into three shifts later rows by 2.
            newFrontSettings.Where(s => s.Row > areaRowIndexes.Max()).ForEach(s => s.Row += rows.Length - 1);

            // The area's combined height is divided among the new rows by their ratios.
            var allAreaRows = areaRowIndexes.Select(c => newRows[c]).Sum();
            var areaRowDistance = MediaChangerBase.GetPartialRatio(rows);
            var newAreaRows = new List<decimal>();
            // Inserting at position 0 stores the heights in reverse ratio order; the inserts at
            // one index below restore the ratio order.
            for (var i = 0; i < rows.Length; i++)
            {
                newAreaRows.Insert(0, allAreaRows * areaRowDistance[i]);
            }

            // Removing from the highest index down, for indexes in ascending order, keeps the
            // indexes not yet removed valid.
            areaRowIndexes.Reverse();
            var insertIndex = areaRowIndexes.Min();
            foreach (var rowIndex in areaRowIndexes)
            {
                newRows.RemoveAt(rowIndex);
            }

            // For one old row at index 3 with ratios a, b and c, rows 3, 4 and 5 end up holding
            // total times a, b and c.
            foreach (var rowValue in newAreaRows)
            {
                newRows.Insert(insertIndex, rowValue);
            }
        }
    }

    private static int GetWMRowIndex(IMediaDimension source, int area)
    {
        // The value returned is added to every component row of that area in Change and subtracted
        // again in Undo.
        switch (source)
        {
            case ILadderMediaDimension:
                return area == MarkerArea.Front ? 0 : -1;
            case IWmLadderMediaDimension:
            case IPctMediaDimension:
                return 0;
            // Any other source dimension shifts rows down by one.
            default:
                return 1;
        }
    }
}
