/*
 * Converts a marker's layout from a non-ladder medium to a ladder medium, and reverses that
 * conversion. Change generates settings for the target medium and backs up the current frame. It
 * then resizes the new rows from the current row sizes, keeps the current columns, and copies the
 * result into the current frame. Finally it shifts component rows and adds disabled component view
 * models. Undo removes those view models, resets loci, restores the backed-up frame and shifts the
 * rows back.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Prism;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
  public class OtherToLadderMediaChanger : LadderMediaChangerBase, ILadderMediaChanger
  {
    private readonly IMarkerViewModelFactory markerViewModelFactory;

    /// <summary>
    /// Holds the disabled component view models for each controller. They are created on the first
    /// Change for that controller and reused by every later Change and Undo, because entries are
    /// never removed.
    /// </summary>
    private readonly Dictionary<IMarkerController, IList<IComponentViewModel>> disabledComponents;

    private const int locusNotFilledInComponent = 1;

    private const int locusFilledInComponent = 2;

    public OtherToLadderMediaChanger(ISerializer serializer, ITemplateBuilder[] targetTemplateBuilders, IMarkerViewModelFactory markerViewModelFactory) : base(serializer, targetTemplateBuilders)
    {
      this.markerViewModelFactory = markerViewModelFactory;
      disabledComponents = new Dictionary<IMarkerController, IList<IComponentViewModel>>();
    }

    public bool IsSupported(IMediaDimension source, IMediaDimension target)
    {
      // Applies only when moving from a non-ladder dimension to a ladder one, and a null source
      // passes the first test.
      return source as ILadderMediaDimension == null && target is ILadderMediaDimension;
    }

    public void Change(IMarkerController controller, IMedia source, IMedia target, int deviceId)
    {
      // These stay zero for a single-sided frame, so the generated settings get no back rows or
      // columns.
      int backRows = 0, backColumns = 0;

      var currentComponentSettings = controller.ViewModel.GetComponentsSettings();
      // SingleOrDefault throws if more than one frame setting is present. With none, Change
      // returns before changing anything.
      var currentFrameSettings = currentComponentSettings.OfType<IFrameSettings>().SingleOrDefault();
      var currentDoubleSidedFrameSettings = currentFrameSettings as IDoubleSideFrameSettings;
      if (currentFrameSettings == null) return;
      if (currentDoubleSidedFrameSettings != null)
      {
        backRows = currentDoubleSidedFrameSettings.BackRows.Count;
        backColumns = currentDoubleSidedFrameSettings.BackColumns.Count;
      }

      var newComponentSettings = GenerateComponentSettingsForMedia(currentComponentSettings, target, deviceId,
        currentFrameSettings.RowsNumber, backRows, currentFrameSettings.ColumnsNumber, backColumns);
      var newFrameSettings = newComponentSettings.OfType<IFrameSettings>().SingleOrDefault();
      var newDoubleSidedFrameSettings = newFrameSettings as IDoubleSideFrameSettings;
      if (newFrameSettings == null) return;

      BackupFrameSettings(controller, currentFrameSettings);

      // Every current grid component gets the new frame's row count as its locus, and Undo sets it
      // back to 0.
      currentComponentSettings.OfType<IGridComponentSettings>().ForEach(x => x.Locus = newFrameSettings.RowsNumber);

      if (!disabledComponents.ContainsKey(controller))
      {
        var disabledComponentsList = newComponentSettings.OfType<IDisabledSettings>().Select(x =>
          markerViewModelFactory.CreateComponentViewModelFor(x, controller.CurrentMarker, controller.ViewModel, false)).ToList();

        disabledComponents[controller] = disabledComponentsList;
      }

      // Front rows of the new frame that hold components at the highest locus are resized from the
      // current front row sizes, taken in order from index 0.
      ScaleGridComponentDimensions(
        CreateRowNumberMappings(
          newComponentSettings.OfType<IGridComponentSettings>().ToList(),
          newFrameSettings.Rows,
          MarkerArea.Front),
        newFrameSettings.Rows,
        currentFrameSettings.Rows);

      // Columns come from the current frame, so after the copy the current frame keeps its own
      // columns and receives the new rows and other settings.
      newFrameSettings.Columns.Clear();
      currentFrameSettings.Columns.ForEach(x => newFrameSettings.Columns.Add(x));
      newFrameSettings.CopySettingsTo(currentFrameSettings);
      
      // Back rows are resized only when both the current and the new frame are double-sided.
      if (currentDoubleSidedFrameSettings != null && newDoubleSidedFrameSettings != null)
      {
        ScaleGridComponentDimensions(
          CreateRowNumberMappings(
            newComponentSettings.OfType<IGridComponentSettings>().ToList(),
            newDoubleSidedFrameSettings.BackRows,
            MarkerArea.Back),
          newDoubleSidedFrameSettings.BackRows,
          currentDoubleSidedFrameSettings.BackRows);

        newDoubleSidedFrameSettings.BackColumns.Clear();
        currentDoubleSidedFrameSettings.BackColumns.ForEach(x => newDoubleSidedFrameSettings.BackColumns.Add(x));
        newDoubleSidedFrameSettings.CopySettingsTo(currentDoubleSidedFrameSettings);
      }
      else
      {
        newFrameSettings.CopySettingsTo(currentFrameSettings);
      }

      // Front rows move down by 1 and back rows by 2. Undo subtracts the same amounts, so Change
      // and Undo need to alternate for rows to return to their old values.
      controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>()
        .Where(x => x.Area == MarkerArea.Front).ForEach(x => x.Row += 1);

      controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>()
        .Where(x => x.Area == MarkerArea.Back).ForEach(x => x.Row += 2);

      // The same cached instances are added on each Change, which lets Undo remove them by
      // reference.
      controller.ViewModel.ComponentsViewModel.AddRange(disabledComponents[controller]);
    }

    public void Undo(IMarkerController controller, IMedia source, IMedia target, int printerId)
    {
      // Undo does nothing if Change never reached the caching step for this controller, for example
      // when there was no frame.
      IList<IComponentViewModel> cachedComponents;
      if (!disabledComponents.TryGetValue(controller, out cachedComponents)) return;
      foreach (var component in cachedComponents)
      {
        controller.ViewModel.ComponentsViewModel.Remove(component);
      }

      // This is read before loci are reset and passed to RestoreFrameSettings, which brings back
      // what BackupFrameSettings saved in Change.
      var currentFrameSettings = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();

      controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().ForEach(x => x.Locus = 0);

      RestoreFrameSettings(controller, currentFrameSettings);

      controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>()
        .Where(x => x.Area == MarkerArea.Front).ForEach(x => x.Row -= 1);

      controller.ViewModel.GetComponentsSettings().OfType<IGridComponentSettings>()
        .Where(x => x.Area == MarkerArea.Back).ForEach(x => x.Row -= 2);
    }

    /// <summary>
    /// Only rows used by components at the highest locus in the area are mapped. The map is empty if
    /// the area has no grid components.
    /// </summary>
    private static Dictionary<int, decimal> CreateRowNumberMappings(IList<IGridComponentSettings> settings, IList<decimal> rowSizes, int area)
    {
      var result = new Dictionary<int, decimal>();
      if (!settings.Any(x => x.Area == area)) return result;
      var maxLocus = settings.Where(x => x.Area == area).Max(x => x.Locus);
      // Each distinct row is mapped once, and rowSizes needs an entry at each such index. For
      // example, components at the highest locus in rows 0 and 2 map to rowSizes[0] and
      // rowSizes[2].
      foreach (var row in settings.Where(x => x.Locus == maxLocus && x.Area == area).Select(x => x.Row).Distinct())
      {
        result[row] = rowSizes[row];
      }
      return result;
    }
    
    private static void ScaleGridComponentDimensions(IDictionary<int, decimal> sizes, IList<decimal> toResize, IList<decimal> currentSizes)
    {
      // Current sizes are read as percentages and spread over the total of the mapped rows. For
      // example, mapped sizes 20 and 40 give a total of 60, so a current size of 50 becomes 50 /
      // (100 / 60) = 30. An empty map leaves the sizes as they are.
      if (sizes.Count == 0) return;
      var sum = new decimal(100) / sizes.Values.Sum();
      var index = 0;
      // Keys are visited in ascending order, so the lowest mapped row takes currentSizes[0], the
      // next takes currentSizes[1], and so on. currentSizes needs at least as many entries as the
      // map.
      foreach (var row in sizes.Keys.OrderBy(x => x))
      {
        toResize[row] = currentSizes[index++] / sum;
      }
    }
  }
}
