/*
 * Handles a media change whenever the source or target media has a ladder dimension.
 * GenerateTemplate reads the navigator's document template content as component settings and
 * counts rows on the front, and on the back for double-sided frames. It passes those counts to the
 * first template builder that supports the target. UpdateComponents picks the first ladder changer
 * that supports the pair of media dimensions, stores it, and applies it to each marker controller.
 * Undo reuses that stored changer, so it only has an effect after UpdateComponents has run.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
	public class LadderMediaChangeService : IMediaChangeService
	{
		private readonly ISerializer _serializer;
		private readonly ITemplateBuilder[] _templateBuilders;
		private readonly ILadderMediaChanger[] _ladderMediaChangers;
		/// <summary>
		/// Set by UpdateComponents and read by Undo. It stays null if no changer matches, and then
		/// both loops do nothing.
		/// </summary>
		private ILadderMediaChanger _mediaChanger;

		public LadderMediaChangeService(ISerializer serializer, ITemplateBuilder[] templateBuilders, ILadderMediaChanger[] ladderMediaChangers)
		{
			_serializer = serializer;
			_templateBuilders = templateBuilders;
			_ladderMediaChangers = ladderMediaChangers;
		}

		public bool IsSupported(IMedia source, IMedia target)
		{
			// Either side being a ladder is enough, so changes from a ladder to another media and
			// back are both accepted.
			return source.MediaDimension is ILadderMediaDimension || target.MediaDimension is ILadderMediaDimension;
		}

		public bool IsUpdateNeeded(IMedia target)
		{
			return true;
		}

		public string GenerateTemplate(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
		{
			// The builder is chosen by the target alone; when none matches, the method returns
			// null.
			var builder = _templateBuilders.FirstOrDefault(x => x.IsSupported(target));
			var isDoubleSide = false;
			var backRowsNumber = 0;
			var backColumnsNumber = 0;
			var settings = _serializer.Deserialize<IList<IComponentSettings>>(navigatorViewModelCore.DocumentTemplateContent);
			var frameSettings = settings.OfType<IFrameSettings>().SingleOrDefault();
			var rowsNumber = frameSettings.ColumnsNumber;
			var columnsNumber = GetRowNumbers(settings, MarkerArea.Front);

			// For single-sided frames the back counts stay 0 and isDoubleSide stays false.
			var doubleSideFrameSettings = frameSettings as IDoubleSideFrameSettings;
			if (doubleSideFrameSettings != null)
			{
				isDoubleSide = true;
				backRowsNumber = GetRowNumbers(settings, MarkerArea.Back);
				backColumnsNumber = doubleSideFrameSettings.BackColumns.Count;
			}

			return builder?.BuildTemplate(columnsNumber, rowsNumber, backRowsNumber, backColumnsNumber, target, navigatorViewModelCore.PrinterId, isDoubleSide);
		}

		public void UpdateComponents(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
		{
			// The choice is kept in a field so that a later Undo reverses the change with the same
			// changer.
			_mediaChanger = _ladderMediaChangers.FirstOrDefault(x => x.IsSupported(source.MediaDimension, target.MediaDimension));
			foreach (var controller in navigatorViewModelCore.MarkerControllers)
			{
				_mediaChanger?.Change(controller, source, target, navigatorViewModelCore.PrinterId);
			}
		}

		public void Undo(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
		{
			foreach (var controller in navigatorViewModelCore.MarkerControllers)
			{
				_mediaChanger?.Undo(controller, source, target, navigatorViewModelCore.PrinterId);
			}
		}

		/// <summary>
		/// Counts the distinct Row values among the area's grid components at the highest Locus.
		/// Example: components (locus 0, row 0), (locus 1, row 2) and (locus 1, row 3) give max
		/// locus 1 and rows {2,3}, so the result is 2. Max throws InvalidOperationException when
		/// the area has no grid components.
		/// </summary>
		private static int GetRowNumbers(IList<IComponentSettings> x, int area)
		{
			var maxLocus = x.OfType<IGridComponentSettings>().Where(x2 => x2.Area == area).Max(x2 => x2.Locus);
			return x.OfType<IGridComponentSettings>().Where(x2 => x2.Locus == maxLocus && x2.Area == area).Select(x2 => x2.Row).Distinct().Count();
		}
	}
}
