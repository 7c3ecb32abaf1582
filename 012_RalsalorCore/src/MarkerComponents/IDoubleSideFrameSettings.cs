using System.Collections.Generic;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Frame printed on both sides; back rows and columns are laid out independently of the front
    /// ones.
    /// </summary>
    public interface IDoubleSideFrameSettings : IFrameSettings
    {
        #region Back
        /// <summary>
        /// Read-only list references: callers edit the lists' contents rather than replacing them.
        /// </summary>
        IList<decimal> BackRows { get; }
        IList<decimal> BackColumns { get; }
        #endregion

        /// <summary>
        /// Kopiuje ustawienia do innego obiektu
        /// </summary>
        /// <param name="target">Obiekt docelowy</param>
        void CopySettingsTo(IDoubleSideFrameSettings target);
    }
}
