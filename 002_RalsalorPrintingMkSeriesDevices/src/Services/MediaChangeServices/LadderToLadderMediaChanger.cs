/*
 * Converts a marker's layout from one ladder media to another. It generates component settings for
 * the target through the base class and rescales each front row so that every source locus takes
 * the share of height of its matching target locus. It keeps the source columns and copies the
 * result back onto the source frame. The original frame is backed up first, and Undo restores it.
 * Back rows and back columns get the same treatment only when both the source and the generated
 * settings are double-sided.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
	public class LadderToLadderMediaChanger : LadderMediaChangerBase, ILadderMediaChanger
	{
		public LadderToLadderMediaChanger(ISerializer serializer, ITemplateBuilder[] targetTemplateBuilders) : base(serializer, targetTemplateBuilders)
		{
		}

		public bool IsSupported(IMediaDimension source, IMediaDimension target)
		{
			return source is ILadderMediaDimension && target is ILadderMediaDimension;
		}

		public void Change(IMarkerController controller, IMedia source, IMedia target, int deviceId)
		{
			var sourceBackRowsNumber = 0;
			var sourceBackColumnsNumber = 0;
			var sourceMaterialsSettings = controller.ViewModel.GetComponentsSettings();
			var sourceFrameSettings = sourceMaterialsSettings.OfType<IFrameSettings>().SingleOrDefault();

			// Controllers without a frame are left untouched, and no backup is taken.
			if (sourceFrameSettings == null)
			{
				return;
			}

			var sourceDoubleSideFrameSettings = sourceFrameSettings as IDoubleSideFrameSettings;
			if (sourceDoubleSideFrameSettings != null)
			{
				sourceBackRowsNumber = sourceDoubleSideFrameSettings.BackRows.Count;
				sourceBackColumnsNumber = sourceDoubleSideFrameSettings.BackColumns.Count;
			}

			var changedComponentSettings = GenerateComponentSettingsForMedia(controller.ViewModel.GetComponentsSettings(), target, deviceId, sourceFrameSettings.RowsNumber - 2, sourceBackRowsNumber - 3, sourceFrameSettings.ColumnsNumber, sourceBackColumnsNumber);

			var frameSettings = changedComponentSettings.OfType<IFrameSettings>().SingleOrDefault();
			var doubleSideFrameSettings = changedComponentSettings.OfType<IDoubleSideFrameSettings>().SingleOrDefault();
			if (frameSettings == null)
			{
				return;
			}

			// The backup is taken after generation has produced a frame and before any setting is
			// changed, so Undo returns the frame as it was before the change.
			BackupFrameSettings(controller, sourceFrameSettings);
			UpdateFrameLocation(sourceMaterialsSettings.OfType<IGridComponentSettings>().ToList(), changedComponentSettings.OfType<IGridComponentSettings>().ToList(), sourceFrameSettings, frameSettings);
			// Column widths are not rescaled: the target frame takes over the source columns as
			// they are.
			frameSettings.Columns.Clear();
			sourceFrameSettings.Columns.ForEach(x => frameSettings.Columns.Add(x));
			// With a single-sided source or target, only the front result is copied back, and back
			// rows are not rescaled.
			if (sourceDoubleSideFrameSettings == null || doubleSideFrameSettings == null)
			{
				frameSettings.CopySettingsTo(sourceFrameSettings);
				return;
			}

			UpdateDoubleSideFrameLocation(sourceMaterialsSettings.OfType<IGridComponentSettings>().ToList(), changedComponentSettings.OfType<IGridComponentSettings>().ToList(), sourceDoubleSideFrameSettings, doubleSideFrameSettings);
			doubleSideFrameSettings.BackColumns.Clear();
			sourceDoubleSideFrameSettings.BackColumns.ForEach(x => doubleSideFrameSettings.BackColumns.Add(x));
			doubleSideFrameSettings.CopySettingsTo(sourceDoubleSideFrameSettings);
		}

		public void Undo(IMarkerController controller, IMedia source, IMedia target, int printerId)
		{
			// Source and target are ignored; the restore depends on the backup written by Change.
			var frameSettings = controller.ViewModel.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
			if (frameSettings == null) return;
			RestoreFrameSettings(controller, frameSettings);
		}

		/// <summary>
		/// Sums row sizes per Locus. Only the first component of each locus sets the start value;
		/// later components add their row only if that row index has not been seen yet. Example:
		/// rows [10,20,30] with (locus 0, row 0), (0,1), (1,1), (1,2) gives 0→30 and 1→20+30=50.
		/// Despite its name, uniqueLoci holds row indexes.
		/// </summary>
		private Dictionary<int, decimal> GroupRows(IEnumerable<IGridComponentSettings> gridComponents, IList<decimal> rows)
		{
			var sizes = new Dictionary<int, decimal>();
			var uniqueLoci = new List<int>();
			foreach (var gridComponent in gridComponents)
			{
				if (!sizes.ContainsKey(gridComponent.Locus))
				{
					sizes[gridComponent.Locus] = rows[gridComponent.Row];
				}
				else if (!uniqueLoci.Contains(gridComponent.Row))
				{
					sizes[gridComponent.Locus] += rows[gridComponent.Row];
				}

				uniqueLoci.Add(gridComponent.Row);
			}

			return sizes;
		}

		/// <summary>
		/// Pairs loci by rank, so the i-th smallest source locus maps to the i-th smallest target
		/// locus. The target needs at least as many loci as the source; otherwise tLoci's indexer
		/// throws.
		/// </summary>
		private Dictionary<int, int> GroupLoci(Dictionary<int, decimal> s, Dictionary<int, decimal> t)
		{
			var loci = new Dictionary<int, int>();
			var sLoci = s.Keys.OrderBy(x => x).ToList();
			var tLoci = t.Keys.OrderBy(x => x).ToList();

			for (var sindex = 0; sindex < sLoci.Count; sindex++)
			{
				loci[sLoci[sindex]] = tLoci[sindex];
			}

			return loci;
		}

		/// <summary>
		/// Each source row is scaled by the size of its mapped target locus divided by the size of
		/// its source locus, and the result is written at the same index in the target rows.
		/// Example: a source locus totalling 30 mapped to a target locus totalling 45 gives a
		/// factor of 1.5, so a row of 10 becomes 15.
		/// </summary>
		private void UpdateFrameLocation(IList<IGridComponentSettings> source, IEnumerable<IGridComponentSettings> target, IFrameSettings sourceFrameSettings, IFrameSettings targetFrameSettings)
		{
			var sourceRows = GroupRows(source.Where(x => x.Area == MarkerArea.Front), sourceFrameSettings.Rows);
			var targetRows = GroupRows(target.Where(x => x.Area == MarkerArea.Front), targetFrameSettings.Rows);
			var rowLoci = GroupLoci(sourceRows, targetRows);

			foreach (var loci in rowLoci.Keys)
			{
				foreach (var row in source.Where(x => x.Locus == loci && x.Area == MarkerArea.Front).Select(x => x.Row).Distinct())
				{
					targetFrameSettings.Rows[row] = sourceFrameSettings.Rows[row] * (targetRows[rowLoci[loci]] / sourceRows[loci]);
				}
			}
		}

		/// <summary>
		/// This is the same rescaling as the front, applied to back-area components and BackRows.
		/// </summary>
		private void UpdateDoubleSideFrameLocation(IList<IGridComponentSettings> source, IEnumerable<IGridComponentSettings> target, IDoubleSideFrameSettings sourceFrameSettings, IDoubleSideFrameSettings targetFrameSettings)
		{
			var sourceRows = GroupRows(source.Where(x => x.Area == MarkerArea.Back), sourceFrameSettings.BackRows);
			var targetRows = GroupRows(target.Where(x => x.Area == MarkerArea.Back), targetFrameSettings.BackRows);
			var rowLoci = GroupLoci(sourceRows, targetRows);

			foreach (var loci in rowLoci.Keys)
			{
				foreach (var row in source.Where(x => x.Locus == loci && x.Area == MarkerArea.Back).Select(x => x.Row).Distinct())
				{
					targetFrameSettings.BackRows[row] = sourceFrameSettings.BackRows[row] * (targetRows[rowLoci[loci]] / sourceRows[loci]);
				}
			}
		}
	}
}
