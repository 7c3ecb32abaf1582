/*
 * Adapts the IGraphicsWrapper drawing calls onto a System.Drawing Graphics surface, turning double
 * coordinates into floats and the abstract brushes, pens, paths, images and matrices into GDI+
 * objects. The wrapper holds a current brush and pen: SetBrush and SetPen replace them, and shape
 * and path drawing read them, filling or stroking only where their alpha is above zero. Text is
 * either drawn with GDI+ string drawing or turned into glyph outlines in one reusable scratch
 * path. The scratch path is reset before each text measurement or outline drawing. The
 * rendering-mode methods switch interpolation, pixel offset and smoothing, and once anti-alias
 * mode is set the quick and high-resolution modes no longer change anything. Disposing releases
 * both the wrapped Graphics and the scratch path.
 */
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using System;
using Ralsalor.Common.Enums;

namespace Ralsalor.Rendering.Drawing
{
	public class DrawingGraphicsWrapper : IGraphicsWrapper, IDisposable
	{
			private readonly System.Drawing.Graphics DrawingGraphics;

			/// <summary>
			/// Scratch path shared by bounding-box measuring and outline drawing; each of those
			/// calls resets it first, so its contents only last until the next such call.
			/// </summary>
			private readonly System.Drawing.Drawing2D.GraphicsPath TempPath = new System.Drawing.Drawing2D.GraphicsPath();

			private readonly IRalsalorFontFamilyProvider RalsalorFontFamilyProvider;

			/// <summary>
			/// Set only by SetAntiAliasRendering; while true, SetQuickRendering and
			/// SetHighResolution leave the Graphics settings untouched.
			/// </summary>
			private bool IsQuickRendering;

			private System.Drawing.SolidBrush DrawingBrush;

			private System.Drawing.Pen DrawingPen;

			public DrawingGraphicsWrapper(System.Drawing.Graphics graphics, IRalsalorFontFamilyProvider ralsalorFontFamilyProvider)
			{
				DrawingGraphics = graphics;
				// A transparent pen has alpha 0, so rectangle and path outlines are skipped until
				// SetPen supplies a visible colour, while fills start out black.
				DrawingPen = System.Drawing.Pens.Transparent;
				DrawingBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
				// The flag is still false here, so the quick settings are applied to the new
				// Graphics.
				SetQuickRendering();
				RalsalorFontFamilyProvider = ralsalorFontFamilyProvider;
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Disposes the Graphics given to the constructor, so the wrapper takes ownership of it
			/// and callers should not keep using it afterwards.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				DrawingGraphics?.Dispose();
				TempPath?.Dispose();
			}

			public IGraphicsWrapperState Save()
			{
				// The GDI+ state token is wrapped so that Restore can unwrap it again.
				return new DrawingGraphicsWrapperState(DrawingGraphics.Save());
			}

			public void Restore(IGraphicsWrapperState state)
			{
				// A state that does not carry a GDI+ GraphicsState is ignored, and the Graphics
				// keeps its current transform and clip.
				IGraphicsWrapperState<System.Drawing.Drawing2D.GraphicsState> graphicsState = state as IGraphicsWrapperState<System.Drawing.Drawing2D.GraphicsState>;
				if (graphicsState != null)
				{
					DrawingGraphics.Restore(graphicsState.GetState());
				}
			}

			public void IntersectClip(IGraphicsPathWrapper path)
			{
				IGraphicsPathWrapper<System.Drawing.Drawing2D.GraphicsPath> pathWrapper = path as IGraphicsPathWrapper<System.Drawing.Drawing2D.GraphicsPath>;
				if (pathWrapper != null)
				{
					// The new clip is the intersection with the existing clip, so repeated calls
					// can only narrow the drawable area.
					DrawingGraphics.IntersectClip(new System.Drawing.Region(pathWrapper.Build()));
				}
			}

			public void MultiplyTransform(IGraphicsMatrix matrix)
			{
				// Elements map in the order M11, M12, M21, M22, OffsetX, OffsetY, and GDI+
				// prepends the matrix to the current transform by default.
				System.Drawing.Drawing2D.Matrix drawingMatrix = new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY);
				DrawingGraphics.MultiplyTransform(drawingMatrix);
			}

			public void TranslateTransform(double dx, double dy)
			{
				DrawingGraphics.TranslateTransform((float)dx, (float)dy);
			}

			public void RotateAtTransform(double angle, IGraphicsPoint point)
			{
				// Each call is prepended, so a point is first shifted relative to the pivot, then
				// rotated, then shifted back; rotating 90 degrees about (10,0) moves (20,0) to
				// (0... after shifting (10,0), rotating gives (0,10), and shifting back gives
				// (10,10).
				DrawingGraphics.TranslateTransform((float)point.X, (float)point.Y);
				DrawingGraphics.RotateTransform((float)angle);
				DrawingGraphics.TranslateTransform(-(float)point.X, -(float)point.Y);
			}

			public void ScaleTransform(double scaleX, double scaleY)
			{
				DrawingGraphics.ScaleTransform((float)scaleX, (float)scaleY);
			}

			public void DrawPath(IGraphicsPathWrapper path)
			{
				IGraphicsPathWrapper<System.Drawing.Drawing2D.GraphicsPath> pathWrapper = path as IGraphicsPathWrapper<System.Drawing.Drawing2D.GraphicsPath>;
				if (pathWrapper != null)
				{
					// The fill is drawn before the stroke so the outline lies on top, and a
					// zero-alpha brush or pen skips that pass entirely.
					if (DrawingBrush.Color.A > 0)
					{
						DrawingGraphics.FillPath(DrawingBrush, pathWrapper.Build());
					}
					if (DrawingPen.Color.A > 0)
					{
						DrawingGraphics.DrawPath(DrawingPen, pathWrapper.Build());
					}
				}
			}

			/// <summary>
			/// Lines always use the current pen, whatever its alpha.
			/// </summary>
			public void DrawLine(double x1, double y1, double x2, double y2)
			{
				DrawingGraphics.DrawLine(DrawingPen, (float)x1, (float)y1, (float)x2, (float)y2);
			}

			public void DrawLine(IGraphicsPoint point1, IGraphicsPoint point2)
			{
				DrawingGraphics.DrawLine(DrawingPen, (float)point1.X, (float)point1.Y, (float)point2.X, (float)point2.Y);
			}

			public void DrawRectangle(double x, double y, double width, double height)
			{
				// Same fill-then-stroke rule as DrawPath, with each pass skipped when its colour
				// has zero alpha.
				if (DrawingBrush.Color.A > 0)
				{
					DrawingGraphics.FillRectangle(DrawingBrush, (float)x, (float)y, (float)width, (float)height);
				}
				if (DrawingPen.Color.A > 0)
				{
					DrawingGraphics.DrawRectangle(DrawingPen, (float)x, (float)y, (float)width, (float)height);
				}
			}

			public void DrawEllipse(double x, double y, double width, double height)
			{
				if (DrawingBrush.Color.A > 0)
				{
					DrawingGraphics.FillEllipse(DrawingBrush, (float)x, (float)y, (float)width, (float)height);
				}
				// Unlike rectangles and paths, the outline is stroked whatever the pen's alpha; a
				// zero-alpha pen leaves no visible mark.
				DrawingGraphics.DrawEllipse(DrawingPen, (float)x, (float)y, (float)width, (float)height);
			}

			public void DrawImage(IGraphicsImage image, double x, double y)
			{
				// Draws the image at its own width and height.
				DrawImage(image, x, y, (double)image.Width, (double)image.Height);
			}

			public void DrawImage(IGraphicsImage image, double x, double y, double width, double height)
			{
				IGraphicsImage<System.Drawing.Bitmap> bitmapImage = image as IGraphicsImage<System.Drawing.Bitmap>;
				if (bitmapImage == null)
				{
					return;
				}
				// Coordinates are truncated to int, so x 10.7 becomes 10 and width 99.9 becomes
				// 99; images that do not wrap a Bitmap are not drawn.
				DrawingGraphics.DrawImage(bitmapImage.GetImage(), new System.Drawing.Rectangle((int)x, (int)y, (int)width, (int)height));
			}

			[Obsolete]
			public IGraphicsRect MeasureString(string content, IFontStyle fontStyle, bool isSymbol, bool optimize, bool forceTypographic, bool useBoundingBox)
			{
				System.Drawing.FontStyle style = CreateFontStyle(fontStyle);
				System.Drawing.FontFamily family = isSymbol ? RalsalorFontFamilyProvider.RalsalorSymbolFont : new System.Drawing.FontFamily(fontStyle.FamilyName);
				// The font size in pixels is the millimetre size times the resolution factor; for
				// example, 4 mm with a factor of 10 gives a 40-pixel em.
				float emSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
				System.Drawing.Font font = new System.Drawing.Font(family, emSize, style, System.Drawing.GraphicsUnit.Pixel);
				System.Drawing.StringFormat stringFormat = DetermineStringFormat(optimize, forceTypographic);
				if (!useBoundingBox)
				{
					// An unbounded layout size keeps the text from wrapping, so the result is its
					// natural single-layout extent.
					System.Drawing.SizeF size = DrawingGraphics.MeasureString(content, font, new System.Drawing.SizeF(float.MaxValue, float.MaxValue), stringFormat);
					return new GraphicsRect((double)size.Width, (double)size.Height);
				}
				// The outline bounds give where the glyph ink actually sits relative to the
				// origin, so the result carries an X/Y offset as well as a size.
				TempPath.Reset();
				TempPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
				TempPath.AddString(content, family, (int)style, emSize, System.Drawing.Point.Empty, stringFormat);
				System.Drawing.RectangleF bounds = TempPath.GetBounds();
				return new GraphicsRect((double)bounds.X, (double)bounds.Y, (double)bounds.Width, (double)bounds.Height);
			}

			public IGraphicsRect MeasureString(ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic)
			{
				System.Drawing.FontStyle style = CreateFontStyle(fontStyle);
				System.Drawing.FontFamily family = GetFontFamily(textPart.Type, fontStyle);
				float emSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
				System.Drawing.Font font = new System.Drawing.Font(family, emSize, style, System.Drawing.GraphicsUnit.Pixel);
				System.Drawing.StringFormat stringFormat = DetermineStringFormat(optimize, forceTypographic);
				// An empty part is measured as a vertical bar, so it still returns the line height
				// of the font instead of an empty size.
				string text = (string.IsNullOrEmpty(textPart.Text) ? "|" : textPart.Text);
				System.Drawing.SizeF size = DrawingGraphics.MeasureString(text, font, new System.Drawing.SizeF(float.MaxValue, float.MaxValue), stringFormat);
				return new GraphicsRect((double)size.Width, (double)size.Height);
			}

			/// <summary>
			/// Measures the glyph outlines instead of the GDI+ layout box, giving the ink bounds
			/// and their offset from the origin.
			/// </summary>
			public IGraphicsRect MeasureStringBoundingBox(ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic)
			{
				System.Drawing.FontStyle style = CreateFontStyle(fontStyle);
				System.Drawing.FontFamily family = GetFontFamily(textPart.Type, fontStyle);
				float emSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
				System.Drawing.StringFormat stringFormat = DetermineStringFormat(optimize, forceTypographic);
				TempPath.Reset();
				TempPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
				// Uses the same placeholder as MeasureString, so both measures treat empty parts
				// alike.
				string text = (string.IsNullOrEmpty(textPart.Text) ? "|" : textPart.Text);
				TempPath.AddString(text, family, (int)style, emSize, System.Drawing.Point.Empty, stringFormat);
				System.Drawing.RectangleF bounds = TempPath.GetBounds();
				return new GraphicsRect((double)bounds.X, (double)bounds.Y, (double)bounds.Width, (double)bounds.Height);
			}

			[Obsolete]
			public void DrawString(string content, IFontStyle fontStyle, IGraphicsRect position, bool isSymbol, bool optimize, bool forceTypographic, bool useBoundingBox)
			{
				System.Drawing.FontStyle style = CreateFontStyle(fontStyle);
				System.Drawing.FontFamily family = isSymbol ? RalsalorFontFamilyProvider.RalsalorSymbolFont : new System.Drawing.FontFamily(fontStyle.FamilyName);
				float emSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
				System.Drawing.Font font = new System.Drawing.Font(family, emSize, style, System.Drawing.GraphicsUnit.Pixel);
				System.Drawing.StringFormat stringFormat = DetermineStringFormat(optimize, forceTypographic);
				if (!useBoundingBox)
				{
					// The text is laid out inside the given rectangle, so GDI+ can wrap or cut it
					// to that width and height.
					System.Drawing.RectangleF bounds = new System.Drawing.RectangleF((float)position.X, (float)position.Y, (float)position.Width, (float)position.Height);
					DrawingGraphics.DrawString(content, font, DrawingBrush, bounds, stringFormat);
					return;
				}
				System.Drawing.PointF empty = System.Drawing.PointF.Empty;
				TempPath.Reset();
				TempPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
				TempPath.AddString(content, family, (int)style, emSize, empty, stringFormat);
				System.Drawing.RectangleF pathBounds = TempPath.GetBounds();
				System.Drawing.Drawing2D.GraphicsState gstate = DrawingGraphics.Save();
				// Shifts the outline so the top-left of its ink bounds lands on the position; ink
				// bounds at left 2 and top 5 with position (100,50) give a translation of (98,45).
				DrawingGraphics.TranslateTransform((float)position.X - pathBounds.Left, (float)position.Y - pathBounds.Top);
				DrawingGraphics.FillPath(DrawingBrush, TempPath);
				// Restoring the saved state keeps the temporary translation from leaking into
				// later drawing.
				DrawingGraphics.Restore(gstate);
			}

			public void DrawString(ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic)
			{
				IFontStyle fontStyle = textInformation.FontStyle;
				System.Drawing.FontStyle style = CreateFontStyle(fontStyle);
				System.Drawing.FontFamily family = GetFontFamily(textInformation.Type, fontStyle);
				float emSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
				System.Drawing.Font font = new System.Drawing.Font(family, emSize, style, System.Drawing.GraphicsUnit.Pixel);
				System.Drawing.StringFormat stringFormat = DetermineStringFormat(optimize, forceTypographic);
				System.Drawing.PointF point = new System.Drawing.PointF((float)position.X, (float)position.Y);
				// The point overload starts the text at X/Y without a layout box, so the width and
				// height of position are not used and nothing wraps.
				DrawingGraphics.DrawString(textInformation.Text, font, DrawingBrush, point, stringFormat);
			}

			public void DrawStringPath(ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic)
			{
				IFontStyle fontStyle = textInformation.FontStyle;
				System.Drawing.FontStyle style = CreateFontStyle(fontStyle);
				System.Drawing.FontFamily family = GetFontFamily(textInformation.Type, fontStyle);
				float emSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
				System.Drawing.StringFormat stringFormat = DetermineStringFormat(optimize, forceTypographic);
				System.Drawing.PointF empty = System.Drawing.PointF.Empty;
				TempPath.Reset();
				TempPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
				TempPath.AddString(textInformation.Text, family, (int)style, emSize, empty, stringFormat);
				// The translation is left on the Graphics after the call; callers that need the
				// earlier transform must wrap this in Save and Restore.
				DrawingGraphics.TranslateTransform((float)position.X, (float)position.Y);
				DrawingGraphics.FillPath(DrawingBrush, TempPath);
			}

			/// <summary>
			/// High resolution differs from quick rendering only in bilinear interpolation and the
			/// default pixel offset.
			/// </summary>
			public void SetHighResolution()
			{
				if (!IsQuickRendering)
				{
					DrawingGraphics.PageUnit = System.Drawing.GraphicsUnit.Pixel;
					DrawingGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
					DrawingGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
					DrawingGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
					DrawingGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				}
			}

			public void SetQuickRendering()
			{
				if (!IsQuickRendering)
				{
					DrawingGraphics.PageUnit = System.Drawing.GraphicsUnit.Pixel;
					DrawingGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
					DrawingGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					DrawingGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
					DrawingGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				}
			}

			/// <summary>
			/// Sets the anti-alias settings unconditionally and then locks out the other two modes
			/// by raising the flag.
			/// </summary>
			public void SetAntiAliasRendering()
			{
				DrawingGraphics.PageUnit = System.Drawing.GraphicsUnit.Pixel;
				DrawingGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				DrawingGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
				DrawingGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
				DrawingGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				IsQuickRendering = true;
			}

			public void SetBrush(IGraphicsBrush graphicsBrush)
			{
				// The brush's alpha decides whether later fills in DrawPath, DrawRectangle and
				// DrawEllipse happen at all.
				DrawingBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(graphicsBrush.A, graphicsBrush.R, graphicsBrush.G, graphicsBrush.B));
			}

			public void SetPen(IGraphicsPen graphicsPen)
			{
				System.Drawing.Color color = System.Drawing.Color.FromArgb(graphicsPen.A, graphicsPen.R, graphicsPen.G, graphicsPen.B);
				// The pen's alpha likewise gates outline drawing for paths and rectangles, and the
				// thickness becomes the pen width in current units.
				DrawingPen = new System.Drawing.Pen(color, (float)graphicsPen.Thickness);
			}

			public void Flush()
			{
				DrawingGraphics.Flush();
			}

			public IGraphicsPathWrapper CreatePath()
			{
				return new DrawingGraphicsPathWrapper();
			}

			/// <summary>
			/// The flags are combined, so Bold together with Underline gives Bold|Underline;
			/// Strikeout is never set.
			/// </summary>
			protected static System.Drawing.FontStyle CreateFontStyle(IFontStyle fontStyle)
			{
				System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
				if (fontStyle.Bold)
				{
					style |= System.Drawing.FontStyle.Bold;
				}
				if (fontStyle.Italic)
				{
					style |= System.Drawing.FontStyle.Italic;
				}
				if (fontStyle.Underline)
				{
					style |= System.Drawing.FontStyle.Underline;
				}
				return style;
			}

			protected static System.Drawing.StringFormat DetermineStringFormat(bool optimize, bool forceTypographic)
			{
				// The default format keeps its preset flags and adds MeasureTrailingSpaces, so
				// trailing spaces count toward measured width.
				System.Drawing.StringFormatFlags defaultFlags = System.Drawing.StringFormat.GenericDefault.FormatFlags | System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
				System.Drawing.StringFormatFlags typographicFlags = System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
				// The typographic format's flags are replaced by MeasureTrailingSpaces alone,
				// dropping the flags the preset carries.
				System.Drawing.StringFormat typographicFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic)
				{
					FormatFlags = typographicFlags
				};
				System.Drawing.StringFormat defaultFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericDefault)
				{
					FormatFlags = defaultFlags,
					Alignment = System.Drawing.StringAlignment.Near
				};
				System.Drawing.StringFormat selectedFormat = forceTypographic ? typographicFormat : defaultFormat;
				// Typographic is chosen when either argument is true, and default only when both
				// are false; both formats are built anew on every call.
				return optimize ? typographicFormat : selectedFormat;
			}

			private System.Drawing.FontFamily GetFontFamily(TextTypes textType, IFontStyle fontStyle)
			{
				// HasFlag also matches combined values, so any type carrying Symbol uses the
				// symbol font and ignores the style's family name.
				if (textType.HasFlag(TextTypes.Symbol))
				{
					return RalsalorFontFamilyProvider.RalsalorSymbolFont;
				}
				return new System.Drawing.FontFamily(fontStyle.FamilyName);
			}
	}
}
