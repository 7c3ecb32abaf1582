/*
 * Picks the first primer that accepts the source media's dimension and the first changer that
 * accepts the target's. It runs them over every marker controller of the navigator. When applying,
 * each controller gets GarnerInfo, Prepare and Change in that order. When reverting, the changer's
 * Undo runs before the primer's Restore. Support needs a grid-reliant printer code plus both a
 * primer and a changer; template generation and IsUpdateNeeded look only at the changer.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
    /// <summary>
    /// Media change of the grid printers: the primer of the source media records each marker's
    /// grid, the changer of the target media rearranges it and builds the new template; Undo runs
    /// the same pair backwards.
    /// </summary>
    public class GridMediaChangeService : IMediaChangeService
    {
        /// <summary>
        /// FirstOrDefault takes the first match, so the order of these arrays matters: a broader
        /// matcher listed earlier hides later ones.
        /// </summary>
        private readonly IMediaChanger[] _mediaChangers;
        private readonly IMediaChangePrimer[] _mediaChangePrimers;

        public GridMediaChangeService(IMediaChanger[] mediaChangers, IMediaChangePrimer[] mediaChangePrimers)
        {
            _mediaChangers = mediaChangers;
            _mediaChangePrimers = mediaChangePrimers;
        }

        public bool IsSupported(int printerId, IMedia source, IMedia target)
        {
            return PrintersCodes.IsGridReliantPrinter(printerId)
                   && GetPrimer(source) != null
                   && GetChanger(target) != null;
        }

        public bool IsUpdateNeeded(IMedia target)
        {
            // Only the changer is checked, so this can be true where IsSupported is false.
            return GetChanger(target) != null;
        }

        public string GenerateTemplate(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
        {
            // Throws NullReferenceException when no changer accepts the target; check
            // IsUpdateNeeded or IsSupported first.
            return GetChanger(target).GenerateDefaultTemplate(source, target, navigatorViewModelCore);
        }

        public void UpdateComponents(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
        {
            // A missing primer or changer only throws once a controller is processed; with no
            // controllers nothing happens.
            var primer = GetPrimer(source);
            var changer = GetChanger(target);
            foreach (var controller in Controllers(navigatorViewModelCore))
            {
                // The same info object goes to Prepare and then to Change, so the changer works
                // from what the primer recorded.
                var info = primer.GarnerInfo(controller, source, target, navigatorViewModelCore.PrinterId);
                primer.Prepare(info, controller, source, target, navigatorViewModelCore.PrinterId);
                changer.Change(info, controller, source, target, navigatorViewModelCore.PrinterId);
            }
        }

        public void Undo(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
        {
            var primer = GetPrimer(source);
            var changer = GetChanger(target);
            foreach (var controller in Controllers(navigatorViewModelCore))
            {
                // The order is the reverse of UpdateComponents: the changer's work is undone
                // before the primer restores its state.
                changer.Undo(controller, source, target, navigatorViewModelCore.PrinterId);
                primer.Restore(controller, source, target, navigatorViewModelCore.PrinterId);
            }
        }

        private static IEnumerable<IMarkerController> Controllers(INavigatorViewModelCore navigatorViewModelCore)
        {
            // ToList takes a snapshot, so changes to the controller collection during the loop do
            // not break enumeration.
            return navigatorViewModelCore.MarkerControllers.ToList();
        }

        private IMediaChangePrimer GetPrimer(IMedia source)
        {
            return _mediaChangePrimers.FirstOrDefault(x => x.IsSupported(source.MediaDimension));
        }

        private IMediaChanger GetChanger(IMedia target)
        {
            return _mediaChangers.FirstOrDefault(x => x.IsSupported(target.MediaDimension));
        }
    }
}
