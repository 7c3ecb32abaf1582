/*
 * Each named import setting is its own SettingsContext, read one at a time by property, while
 * Settings and TextBoxes give lists of contexts to walk and DoubleSide is a plain flag.
 */
using System.Collections.Generic;
using Ralsalor.Core.DataImport;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    /// <summary>
    /// Holds the import settings chosen for grid markers, each one as a SettingsContext.
    /// </summary>
    public interface IGridReliantSettingsContext : IMarkerSettingsContextBase
    {
        SettingsContext Count { get; }
        SettingsContext MarkerLength { get; }
        SettingsContext FontFamily { get; }
        SettingsContext FontSize { get; }
        SettingsContext Alignment { get; }
        SettingsContext Bold { get; }
        SettingsContext Italic { get; }
        SettingsContext Underline { get; }
        SettingsContext CutOption { get; }
        SettingsContext Orientation { get; }
        /// <summary>
        /// These are lists of contexts, beside the single contexts above.
        /// </summary>
        IList<SettingsContext> Settings { get; }
        IList<SettingsContext> TextBoxes { get; }

        bool DoubleSide { get; }
    }
}
