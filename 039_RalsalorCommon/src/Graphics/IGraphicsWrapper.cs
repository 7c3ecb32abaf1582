/*
 * Drawing-surface contract that the renderers in this document receive. It holds transform, clip,
 * brush, pen and quality settings, draws shapes, paths, images and text, measures text, and
 * creates path builders. Save returns a state object that Restore takes back, so a caller can
 * change transforms or clip for one component and then return to the earlier state. It is
 * IDisposable, so its owner must dispose it after drawing.
 */
using Norbeza.Core.Components.Models.Ralsalor;
using Ralsalor.Common.Models;
using System;

namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsWrapper: IDisposable
    {
        /// <summary>
        /// Save and Restore form a pair: pass the object that Save returns to Restore.
        /// </summary>
        IGraphicsWrapperState Save();
        void Restore(IGraphicsWrapperState state);
        void IntersectClip(IGraphicsPathWrapper path);
        void MultiplyTransform(IGraphicsMatrix matrix);
        void TranslateTransform(double dx, double dy);
        void RotateAtTransform(double angle, IGraphicsPoint point);
        void ScaleTransform(double scaleX, double scaleY);

        #region Draw
        void DrawPath(IGraphicsPathWrapper path);
        void DrawLine(double x1, double y1, double x2, double y2);
        void DrawLine(IGraphicsPoint point1, IGraphicsPoint point2);
        void DrawRectangle(double x, double y, double width, double height);
        void DrawEllipse(double x, double y, double width, double height);

        void DrawImage(IGraphicsImage image, double x, double y);
        void DrawImage(IGraphicsImage image, double x, double y, double width, double height);
        /// <summary>
        /// Obsolete with the error flag set, so any call is a compile error, yet every implementer
        /// must still provide this member because it is part of the interface.
        /// </summary>
        [Obsolete("Use methods consuming ITextInformation as argument instead", true)]
        void DrawString(string content, IFontStyle fontStyle, IGraphicsRect position, bool isSymbol, bool optimize, bool forceTypographic, bool useBoundingBox);
        /// <summary>
        /// The font and text kind come from textInformation instead of separate arguments, as they
        /// did in the obsolete overload.
        /// </summary>
        void DrawString(ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic);
        void DrawStringPath(ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic);
        #endregion

        #region Measure
        /// <summary>
        /// Measure ReservedSize of ITextPart
        /// </summary>
        /// <param name="content"></param>
        /// <param name="fontStyle"></param>
        /// <param name="isSymbol"></param>
        /// <param name="optimize"></param>
        /// <param name="forceTypographic"></param>
        /// <returns></returns>
        [Obsolete("Use methods consuming ITextPart as argument instead", true)]
        IGraphicsRect MeasureString(string content, IFontStyle fontStyle, bool isSymbol, bool optimize, bool forceTypographic, bool useBoundingBox);
        /// <summary>
        /// The symbol and bounding-box choices are no longer parameters; the text kind is carried
        /// by the ITextPart.
        /// </summary>
        IGraphicsRect MeasureString(ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic);
        /// <summary>
        /// Takes the same arguments as MeasureString but measures the bounding box instead.
        /// </summary>
        IGraphicsRect MeasureStringBoundingBox(ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic);
        #endregion

        void SetHighResolution();
        void SetQuickRendering();
        void SetAntiAliasRendering();
        void SetBrush(IGraphicsBrush graphicsBrush);
        void SetPen(IGraphicsPen graphicsPen);
        void Flush();
        /// <summary>
        /// Returns a path builder to fill and then pass to DrawPath or IntersectClip on this
        /// wrapper.
        /// </summary>
        IGraphicsPathWrapper CreatePath();
    }
}
