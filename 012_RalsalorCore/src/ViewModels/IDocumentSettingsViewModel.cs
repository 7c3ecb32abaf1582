/*
 * Editable document settings: full cut, half cut, center line, underline and marker orientation.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.MarkerComponents;
using FullCut = Norbeza.Core.Components.Enums.FullCut;
using MarkerSeparator = Norbeza.Core.Components.Enums.MarkerSeparator;

namespace Ralsalor.Core.ViewModels
{
    public interface IDocumentSettingsViewModel
    {
        FullCut FullCutSettings { get; set; }

        /// <summary>
        /// The half-cut setting is typed as the MarkerSeparator enum.
        /// </summary>
        MarkerSeparator HalfCutSettings { get; set; }

        bool CenterLine { get; set; }

        bool UnderLine { get; set; }

        MarkerOrientation MarkerOrientation { get; set; }
    }
}
