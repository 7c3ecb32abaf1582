/*
 * Holds saved import settings for the MK settings area: nine named entries for the general rows
 * and a list of text box entries. The constructor reads the general entries by fixed indexes 0 to
 * 8, the order in which MkSettingsAreaViewModel builds its rows and pairs them back.
 */
namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    using System.Collections.Generic;
    using Ralsalor.Core.DataImport;

    public interface IMkSettingsContext : IMarkerSettingsContextBase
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
        IList<SettingsContext> Settings { get; }
        IList<SettingsContext> TextBoxes { get; }
        bool DoubleSide { get; }
    }

    public class MkSettingsContext : IMkSettingsContext
    {
        /// <summary>
        /// settings needs at least nine entries, or the indexing throws. Both lists are copied into
        /// new lists, so later additions or removals in the caller's lists do not reach this
        /// object. The named properties share their entries with Settings.
        /// </summary>
        public MkSettingsContext(IList<SettingsContext> textBoxes, IList<SettingsContext> settings, bool doubleSide)
        {
            DoubleSide = doubleSide;
            Count = settings[0];
            MarkerLength = settings[1];
            FontFamily = settings[2];
            FontSize = settings[3];
            Alignment = settings[4];
            Bold = settings[5];
            Italic = settings[6];
            Underline = settings[7];
            CutOption = settings[8];
            Settings = new List<SettingsContext>(settings);
            TextBoxes = new List<SettingsContext>(textBoxes);
        }

        public SettingsContext Count { get; }

        public SettingsContext MarkerLength { get; }

        public SettingsContext FontFamily { get; }

        public SettingsContext FontSize { get; }

        public SettingsContext Alignment { get; }

        public SettingsContext Bold { get; }

        public SettingsContext Italic { get; }

        public SettingsContext Underline { get; }

        public SettingsContext CutOption { get; }

        public IList<SettingsContext> Settings { get; }

        public IList<SettingsContext> TextBoxes { get; }

        public bool DoubleSide { get; }
    }
}
