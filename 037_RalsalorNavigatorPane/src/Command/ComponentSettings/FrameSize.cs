/*
 * Describes cell borders and switches frame width between automatic and custom sizing. FrameInfo
 * stores a line type and a thickness for each of the four sides. It is filled either uniformly
 * from a Frame value and one thickness, or from a grid component's per-side cell features.
 * ChangeLengthMode builds on ChangeMultipleSettingsBase: it reads the current mode from the first
 * frame settings in a component list, derives a default width and column list from a marker view
 * model, and writes that width and those columns into every frame settings of a component list.
 */
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Events;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Command.Args;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Класс, описывающий рамки ячейки.
    /// </summary>
    public class FrameInfo
    {
        #region Fields

        /// <summary>
        /// Line types are fixed at construction; only the thicknesses can be changed afterwards
        /// through their setters.
        /// </summary>
        private readonly Norbeza.Core.Components.Enums.FrameLineType frameTop;
        private readonly Norbeza.Core.Components.Enums.FrameLineType frameBottom;
        private readonly Norbeza.Core.Components.Enums.FrameLineType frameLeft;
        private readonly Norbeza.Core.Components.Enums.FrameLineType frameRight;
        private decimal thicknessTop;
        private decimal thicknessBottom;
        private decimal thicknessLeft;
        private decimal thicknessRight;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// All four sides get the same line type and the same thickness, so a value other than
        /// Frame.All leaves every side without a line while still storing the given thickness.
        /// </summary>
        public FrameInfo(Frame frame, decimal thickness)
        {
            // Frame.All gives a single line on all four sides, Frame.None no border.
            var frameLineType = frame == Frame.All
                ? Norbeza.Core.Components.Enums.FrameLineType.OneLine
                : Norbeza.Core.Components.Enums.FrameLineType.None;

            frameLeft = frameLineType;
            frameTop = frameLineType;
            frameRight = frameLineType;
            frameBottom = frameLineType;

            ThicknessTop = thickness;
            ThicknessBottom = thickness;
            ThicknessLeft = thickness;
            ThicknessRight = thickness;
        }

        /// <summary>
        /// Copies each side from the cell features; a side whose thickness is not set falls back to
        /// 0.25. With null settings nothing is assigned, so line types keep their enum default and
        /// all thicknesses stay 0.
        /// </summary>
        public FrameInfo(IGridComponentSettings cellSettings)
        {
            if (cellSettings != null)
            {
                frameTop = cellSettings.CellFeatures.Top.Type;
                frameBottom = cellSettings.CellFeatures.Bottom.Type;
                frameLeft = cellSettings.CellFeatures.Left.Type;
                frameRight = cellSettings.CellFeatures.Right.Type;

                ThicknessTop = cellSettings.CellFeatures.Top.Thickness ?? 0.25M;
                ThicknessBottom = cellSettings.CellFeatures.Bottom.Thickness ?? 0.25M;
                ThicknessLeft = cellSettings.CellFeatures.Left.Thickness ?? 0.25M;
                ThicknessRight = cellSettings.CellFeatures.Right.Thickness ?? 0.25M;
            }
        }

        #endregion Constructors

        #region Properties

        public Norbeza.Core.Components.Enums.FrameLineType FrameTop => frameTop;

        public Norbeza.Core.Components.Enums.FrameLineType FrameBottom => frameBottom;

        public Norbeza.Core.Components.Enums.FrameLineType FrameLeft => frameLeft;

        public Norbeza.Core.Components.Enums.FrameLineType FrameRight => frameRight;

        public decimal ThicknessTop
        {
            get { return thicknessTop; }
            set { thicknessTop = value; }
        }

        public decimal ThicknessBottom
        {
            get { return thicknessBottom; }
            set { thicknessBottom = value; }
        }

        public decimal ThicknessLeft
        {
            get
            {
                return thicknessLeft;
            }
            set
            {
                thicknessLeft = value;
            }
        }

        public decimal ThicknessRight
        {
            get
            {
                return thicknessRight;
            }
            set
            {
                thicknessRight = value;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Applies a LengthMode to frame settings, with LengthModeInfo carrying the width and column
    /// sizes to write.
    /// </summary>
    public class ChangeLengthMode : ChangeMultipleSettingsBase<LengthMode?, LengthModeInfo>
    {
        public ChangeLengthMode(INavigatorViewModelCore navigatorViewModel, LengthMode? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        /// <summary>
        /// Reports Custom when the first frame settings found has a non-zero width, and Auto when
        /// there are none or its width is 0; later components are not consulted.
        /// </summary>
        protected override LengthMode? CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            var defaultSizeSettings = componentSettingses.OfType<IFrameSettings>().FirstOrDefault();
            return (defaultSizeSettings?.Width ?? 0) == 0 ? LengthMode.Auto : LengthMode.Custom;
        }

        protected override LengthModeInfo GetDefaultValue(Core.ViewModels.IMarkerViewModel markerViewModel)
        {
            var defaultSizeSettings = markerViewModel.GetComponentsSettings().OfType<IFrameSettings>().FirstOrDefault();
            // A width of 0 stands for automatic sizing, so a fallback width is derived from the
            // marker itself.
            var width = defaultSizeSettings?.Width ?? 0;
            if (width == 0)
            {
                // The fallback is one twelfth of the marker width; for example, a marker 240 wide
                // gives 20.
                width = (decimal)markerViewModel.Width / 12;
            }
            // Column sizes are copied into a new list; when the marker has no frame settings, null
            // is passed instead.
            return new LengthModeInfo(width, defaultSizeSettings?.Columns.ToList());
        }

        protected override void UpdateSettings(ComponentSettingsList components, LengthMode? targetSetting, LengthModeInfo defaultValue)
        {
            foreach (var defaultSizeSettings in components.OfType<IFrameSettings>())
            {
                // Custom writes the default width; Auto or a null target writes 0, which
                // CreateSourceSettings later reads back as Auto.
                defaultSizeSettings.Width = targetSetting == LengthMode.Custom ? defaultValue.MarkerWidth : 0m;
                // Columns are replaced in both modes, so every frame settings ends up with the
                // same column sizes taken from the default value.
                defaultSizeSettings.Columns.Clear();
                foreach (var width in defaultValue.ColumnsSizes)
                {
                    defaultSizeSettings.Columns.Add(width);
                }
            }
        }
    }
}
