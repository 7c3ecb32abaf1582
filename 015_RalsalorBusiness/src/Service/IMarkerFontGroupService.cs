using Ralsalor.Core;
using FontFamilyArg = Ralsalor.Core.MarkerComponents.FontFamilyArg;
using Ralsalor.Core.Services;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Business.Service
{
    /// <summary>
    /// Font commands for the text of markers, on top of the shared marker settings contract.
    /// </summary>
    public interface IMarkerFontGroupService : IMarkerSettingsService
    {
        StructDelegateCommand<Spacing> ChangeFontSpacing { get; }
        StructDelegateCommand<FontWidth> ChangeFontWidth { get; }
        /// <summary>
        /// The LineByLine variants act on the focused text line, the plain ones on whole markers.
        /// </summary>
        StructDelegateCommand<FontWidth> ChangeFontWidthLineByLine { get; }
        StructDelegateCommand<decimal> ChangeFontSizeLineByLine { get; }
        StructDelegateCommand<decimal> ChangeFontSize { get; }
        StructDelegateCommand<FontFamilyArg> ChangeFontFamily { get; }
        StructDelegateCommand<Bold> ChangeBold { get; }
        StructDelegateCommand<Italic> ChangeItalic { get; }
        StructDelegateCommand<Underline> ChangeUnderline { get; }
    }
}
