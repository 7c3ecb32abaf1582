/*
 * Lays out T-series marker components before they are redrawn: text boxes get fonts, orientation,
 * edit and display areas and validation colouring, and frames get border sizes, marker width and
 * outline geometry. PreRefresh dispatches each component view model to the text-box or frame path.
 * Both paths delegate measurement to the injected sizes calculator, and frame drawing points come
 * from the frame points calculator. The frame path reads the settings of every text box on the
 * marker. The text-box path reads the marker's first frame view model and the marker's current
 * height and width, so its results depend on what the frame refresh last wrote.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.TSeriesDevices.Navigator.Calculators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using FontWidth = Norbeza.Core.Components.Enums.FontWidth;
using FrameType = Norbeza.Core.Components.Enums.FrameType;

namespace Ralsalor.Printing.TSeriesDevices.Navigator
{
    public class RalsalorTextBoxRefreshAction : IMarkerComponentAction
    {
        private const string HighlightingColor = "Red";
        private const string NormalColor = "Black";
        
        private readonly ISizesCalculator _sizesCalculator;
        private readonly IFramePointsCalculator _framePointsCalculator;
        /// <summary>
        /// Maps a text box's FontSize setting to the on-screen font size; lookup is by exact key,
        /// so a setting value not listed here makes the indexer throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<decimal, double> _normalTextRatio = new Dictionary<decimal, double>
        {
            {1.3m, 12d},
            {2, 20d},
            {2.6m, 27d},
            {3, 32d},
            {4, 44d},
            {6, 68d}
        };
        /// <summary>
        /// Same keys as the normal table but gives the smaller font size used while the text is
        /// being edited.
        /// </summary>
        private readonly IDictionary<decimal, double> _editTextRatio = new Dictionary<decimal, double>
        {
            {1.3m, 11d},
            {2, 18d},
            {2.6m, 24d},
            {3, 28d},
            {4, 37d},
            {6, 56d}
        };

        public RalsalorTextBoxRefreshAction(ISizesCalculator sizesCalculator, IFramePointsCalculator framePointsCalculator)
        {
            _sizesCalculator = sizesCalculator;
            _framePointsCalculator = framePointsCalculator;
        }
        
        public bool IsSupported(int printerId)
        {
            return PrintersCodes.IsTSeriesPrinter(printerId);
        }

        /// <summary>
        /// Only text-box and frame view models are handled; any other component type throws
        /// NotSupportedException.
        /// </summary>
        public void PreRefresh(IComponentViewModel viewModel)
        {
            switch (viewModel)
            {
                case ITextBoxComponentViewModel x:
                    RefreshTextBox(x);
                    break;
                case IFrameComponentViewModel x:
                    RefreshFrame(x);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        private void RefreshTextBox(ITextBoxComponentViewModel x)
        {
            // Font family and scale are reset before the settings check, so a text box without
            // ITextBoxSettings still gets these defaults and nothing else.
            x.FontFamily = "Arial";
            x.FontScaleX = 1;
            
            if(!(x.Settings is ITextBoxSettings s))
                return;

            x.FontSize = _normalTextRatio[s.FontSize];
            x.EditFontSize = _editTextRatio[s.FontSize];
            x.LineOrientation = s.Orientation == Norbeza.Core.Components.Enums.Orientation.Vertical
                ? System.Windows.Controls.Orientation.Vertical
                : System.Windows.Controls.Orientation.Horizontal;
            // Narrow text is drawn at half horizontal scale; UpdateLayout divides the edit width
            // by this value, so it must be set first.
            x.FontScaleX = s.FontWidth == FontWidth.Narrow ? 0.5m : 1;

            UpdateLayout(x, s);
        }

        private void RefreshFrame(IFrameComponentViewModel x)
        {
            if (!(x.Settings is IFrameSettings frameSettings))
                return;

            // A missing marker or settings list yields an empty list, which leads to zero text
            // areas and an empty text block when computing borders.
            List<ITextBoxSettings> textBoxSettings = x.MarkerViewModel?.GetComponentsSettings()?
                .OfType<ITextBoxSettings>()
                .ToList() ?? new List<ITextBoxSettings>();
            
            // A frame Width of 0 gives 0 and selects automatic border sizing; otherwise the width
            // is fixed, e.g. Width 2.5 gives 30 after truncation.
            int regulatoryWidth = (int)(frameSettings.Width * 12);
            
            x.FrameType = frameSettings.FrameType;

            bool haveVerticalFont = textBoxSettings.Any(t => t.Orientation == Norbeza.Core.Components.Enums.Orientation.Vertical);

            // Existing text models are keyed by Id so each setting can be measured against its
            // current text; ToDictionary throws if two models share an Id.
            var oldTextBoxesDictionary = (x.MarkerViewModel.GetComponentsModel() ?? new List<ITextViewModel>())
                .ToDictionary(m => m.Id);
            
            var textBoxAreas = textBoxSettings.Select(s =>
            {
                ITextViewModel oldModel;

                // A setting with no existing model is measured as if its text were empty.
                if (!oldTextBoxesDictionary.ContainsKey(s.Id))
                    oldModel = new TextViewModel(string.Empty);
                else
                    oldModel = oldTextBoxesDictionary[s.Id];

                return _sizesCalculator.CalculateTextArea(oldModel, s);
            }).ToList();

            BorderSize borderSize = CalculateBorderDimensions(x, textBoxAreas, haveVerticalFont, textBoxSettings, regulatoryWidth, frameSettings);
     
            Apply(x, borderSize);

            // With automatic sizing the marker width is the border width plus the left margin on
            // both sides, e.g. Width 200 and Left 10 give 220.
            int calculatedWidth = regulatoryWidth == 0
                ? borderSize.Width + 2 * borderSize.Left
                : regulatoryWidth;

            x.MarkerViewModel.Width = calculatedWidth;
            // Built after Apply because the frame point calculations read the Left, Top, Width and
            // Height values just written.
            x.FrameGeometryFront.FrameGeometry = CreateFrameGeometry(x, textBoxSettings.Count);
            
            ValidateFrame(x, frameSettings);
        }

        private void UpdateLayout(ITextBoxComponentViewModel x, ITextBoxSettings s)
        {
            var componentViewModels = x.MarkerViewModel.ComponentsViewModel;
            
            // The position among the marker's text boxes, not among all components, is what the
            // sizes calculator receives.
            int index = componentViewModels
                .OfType<ITextBoxComponentViewModel>()
                .ToList()
                .IndexOf(x);

            var frameViewModel = componentViewModels
                .OfType<IFrameComponentViewModel>()
                .FirstOrDefault();
            
            var editTextBoxDimensions = _sizesCalculator.CalculateEditTextBoxArea(s, x.Model,
                index, x.MarkerViewModel.Height, x.MarkerViewModel.Width, frameViewModel);

            if (editTextBoxDimensions == null)
                return;
            
            IList<IValidationInfo> validationErrors = editTextBoxDimensions.ValidationErrors;

            x.EditHeight = editTextBoxDimensions.Height;
            // Dividing by the horizontal scale widens the edit area for narrow fonts, e.g. a width
            // of 100 at scale 0.5 gives 200.
            int editWidth = (int)(editTextBoxDimensions.Width / x.FontScaleX);
            x.EditWidth = editWidth;
            x.EditPageWidth = editWidth;

            // Horizontal text shows and edits in the same area, so the edit offsets are zero
            // relative to the box.
            if (x.LineOrientation == System.Windows.Controls.Orientation.Horizontal)
            {
                x.Height = editTextBoxDimensions.Height;
                x.Left = editTextBoxDimensions.Left;
                x.Top = editTextBoxDimensions.Top;
                x.Width = editTextBoxDimensions.Width;
                x.EditLeft = 0;
                x.EditTop = 0;
            }
            else
            {
                AreaSizeAndPosition showTextBoxDimensions = _sizesCalculator.CalculateShowTextBoxArea(s, x.Model, index,
                    x.MarkerViewModel.Height, x.MarkerViewModel.Width, frameViewModel);
                
                x.Width = showTextBoxDimensions.Width;
                x.Height = showTextBoxDimensions.Height;
                x.Top = showTextBoxDimensions.Top;
                x.Left = showTextBoxDimensions.Left;

                // Vertical text has a separate display area; the edit box is offset by the
                // difference in left positions and centred vertically, e.g. display width 40 and
                // height 100 give EditTop 30.
                x.EditLeft = editTextBoxDimensions.Left - showTextBoxDimensions.Left;
                x.EditTop = (showTextBoxDimensions.Height - showTextBoxDimensions.Width) / 2;
                
                // In the vertical case only the display area's validation errors are reported and
                // the edit area's are dropped.
                validationErrors = showTextBoxDimensions.ValidationErrors;
            }
            
            foreach (var validationError in validationErrors)
            {
                x.ValidationInfos.Add(validationError);
            }

            // Checks every entry in ValidationInfos, including ones already there before this
            // refresh, not just the errors added above.
            x.FontColor = x.ValidationInfos.Any(v => v.ErrorType == ValidationErrorType.TextTooLong)
                ? HighlightingColor
                : NormalColor;
        }

        private StreamGeometry CreateFrameGeometry(IFrameComponentViewModel x, int textCount)
        {
            StreamGeometry frameGeometry = new StreamGeometry();

            // The outline runs clockwise from the top-left point; LeftRight types add a
            // centre-right point, line types add a centre-left point, and the rounded type
            // replaces the right and left sides with arcs.
            using (StreamGeometryContext geometryContext = frameGeometry.Open())
            {
                if (x.FrameType != FrameType.None)
                {
                    Point framePoint = _framePointsCalculator.TopLeftPointFor(x);
                    Size cornerSize = Size.Empty;

                    // The outline figure is closed but not filled, so only its stroke is drawn.
                    geometryContext.BeginFigure(framePoint, false, true);
                    geometryContext.LineTo(_framePointsCalculator.TopRightPointFor(x), true, true);

                    if (x.FrameType == FrameType.UpperLeftRightSidesRound)
                    {
                        // Arc radii are the side border width minus the border thickness
                        // horizontally and half the frame height minus the top inset vertically;
                        // the same size is reused for the closing left arc.
                        cornerSize = new Size(x.RightLeftBorderWidth - (double)x.BorderThickness,
                            x.Height / 2d - framePoint.Y);

                        geometryContext.ArcTo(_framePointsCalculator.BottomRightPointFor(x), cornerSize, 0.0, false,
                            SweepDirection.Clockwise, true, true);
                    }
                    else
                    {
                        if (x.FrameType == FrameType.LeftRight || x.FrameType == FrameType.LeftRightLine)
                        {
                            geometryContext.LineTo(_framePointsCalculator.CenterRightPointFor(x), true, true);
                        }

                        geometryContext.LineTo(_framePointsCalculator.BottomRightPointFor(x), true, true);
                    }

                    geometryContext.LineTo(_framePointsCalculator.BottomLeftPointFor(x), true, true);

                    if (x.FrameType == FrameType.UpperLine || x.FrameType == FrameType.LeftRightLine)
                    {
                        geometryContext.LineTo(_framePointsCalculator.CenterLeftPointFor(x), true, true);
                    }

                    if (x.FrameType == FrameType.UpperLeftRightSidesRound)
                    {
                        geometryContext.ArcTo(_framePointsCalculator.TopLeftPointFor(x), cornerSize, 180.0, false,
                            SweepDirection.Clockwise, true, true);
                    }
                }

                bool haveCenterLine = x.MarkerViewModel.IsCenterLine;
                
                // The centre line is drawn only with exactly two text boxes, as an open figure
                // spanning the frame plus its left margin on each side at half height.
                if (haveCenterLine && textCount == 2)
                {
                    geometryContext.BeginFigure(new Point(-x.Left, x.Height / 2d), false, false);
                    geometryContext.LineTo(new Point(x.Width + x.Left, x.Height / 2d), true, true);
                }
            }

            // Freezing makes the geometry immutable, which WPF requires before it can be shared
            // across threads and lets it render without change tracking.
            frameGeometry.Freeze();
            
            return frameGeometry;
        }

        private void ValidateFrame(IFrameComponentViewModel x, IFrameSettings settings)
        {
            // A frame whose top edge lies at 2.0 or less is reported as overflowing; markers
            // without a frame are never flagged.
            if (_framePointsCalculator.PointTop(x) <= 2.0 &&
                settings.FrameType != FrameType.None)
            {
                x.ValidationInfos.Add(ValidationInfo.FrameOverflow);
            }
        }

        private BorderSize CalculateBorderDimensions(IFrameComponentViewModel x, ICollection<AreaSize> textBoxesAreaList,
            bool haveVerticalFonts, List<ITextBoxSettings> textBoxSettings, int regulatoryWidth,
            IFrameSettings frameSettings)
        {
            int sumFontSpaceHeight = 0;
            int maxWidthFont = 0;

            if (textBoxesAreaList.Count > 0)
            {
                // Vertical text boxes sit side by side, so the block height is the tallest box and
                // the width is their sum; horizontal boxes stack, so heights add up and the widest
                // box sets the width.
                if (haveVerticalFonts)
                {
                    sumFontSpaceHeight = textBoxesAreaList.Max(z => z.Height);
                    maxWidthFont = textBoxesAreaList.Sum(z => z.Width);
                    x.MinFontSpaceHeight = sumFontSpaceHeight;
                }
                else
                {
                    sumFontSpaceHeight = textBoxesAreaList.Sum(z => z.Height);
                    maxWidthFont = textBoxesAreaList.Max(z => z.Width);
                    // The horizontal minimum height comes from the settings rather than the
                    // measured areas, e.g. font sizes 1.3 and 2 give 2*12 + 2*12 = 48.
                    x.MinFontSpaceHeight = textBoxSettings.Sum(t => (int)Math.Ceiling(t.FontSize) * 12);
                }
            }

            // With no text boxes this is a zero-sized area and MinFontSpaceHeight keeps its
            // previous value.
            var textAreaDimensions = new AreaSize(maxWidthFont, sumFontSpaceHeight);
            
            if (regulatoryWidth != 0)
            {
                return _sizesCalculator.CalculateBorderDimensionsFor(textAreaDimensions, x.MarkerViewModel.Height,
                    regulatoryWidth, frameSettings);
            }

            return _sizesCalculator.CalculateAutoBorderDimensionsFor(textAreaDimensions, x.MarkerViewModel.Height, frameSettings);
        }

        /// <summary>
        /// Copies the computed border onto the frame; the margin values become the border widths
        /// that the rounded-corner arcs use later.
        /// </summary>
        private static void Apply(IFrameComponentViewModel x, BorderSize borderSize)
        {
            x.Left = borderSize.Left;
            x.Right = borderSize.Right;
            x.Top = borderSize.Top;
            x.Width = borderSize.Width;
            x.Height = borderSize.Height;
            x.TopBottomBorderHeight = borderSize.MarginTop;
            x.RightLeftBorderWidth = borderSize.MarginLeft;
        }
    }
}
