using Newtonsoft.Json;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// DataMatrix settings; DotSize sets the module size of the matrix.
    /// </summary>
    public interface IDataMatrixSettings : IBarcodeSettings
    {
        int DotSize { get; set; }

        /// <summary>
        /// Kopiuje ustawienia do innego obiektu
        /// </summary>
        /// <param name="target">Obiekt docelowy</param>
        void CopySettingsTo(IDataMatrixSettings target);
    }
}
