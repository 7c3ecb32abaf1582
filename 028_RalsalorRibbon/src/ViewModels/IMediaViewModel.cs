/*
 * Presents one IMedia with low and medium picture strings, a code, halogen-free and standard
 * flags, family, dimension and type names, and background and foreground colors. It also holds a
 * collection of device filter entries. Favorite is settable, and SetFavorite is declared
 * separately.
 */
using System.Collections.Generic;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IMediaViewModel
    {
        IMedia Media { get; }
        string MediaPictureLow { get; }
        string MediaPictureMedium { get; }
        string MediaCode { get; }
        bool HalogenFree { get; }
        bool Standard { get; }
        bool Favorite { get; set; }

        string MediaFamilyName { get; }
        string MediaDimensionDescription { get; }
        string MediaBackgroundColor { get; }
        string MediaForegroundColor { get; }
        string MediaTypeName { get; }

        ICollection<FilterComboViewModel> MediaDevices { get; }

        void SetFavorite();
    }
}
