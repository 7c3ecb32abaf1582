using System.Collections.Generic;
using JetBrains.Annotations;
using Ralsalor.Core.Controller;

namespace Ralsalor.Business.Command
{
    /// <summary>
    /// Ordering markers by OrderingNumber.
    /// </summary>
    [PublicAPI]
    public abstract class MarkerOrderChangingCommand
    {
        /// <summary>
        /// Fixing ordering numbers of markers from <see cref="IMarkerController"/> list from start index.
        /// </summary>
        /// <param name="startIndex">Begining of changed interval.</param>
        /// <param name="controllers">Marker Controllers.</param>
        protected internal void FixOrderingNumber(int startIndex, IList<IMarkerController> controllers)
        {
            // Numbers are 1-based positions. For example, startIndex 2 gives controllers[2] the
            // number 3 and renumbers up to the end. Entries before startIndex are kept as they
            // are.
            for (int i = startIndex; i < controllers.Count; i++)
            {
                controllers[i].ViewModel.OrderingNumber = i + 1;
            }
        }
    }
}
