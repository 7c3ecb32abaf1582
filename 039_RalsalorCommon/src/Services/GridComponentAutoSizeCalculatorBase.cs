/*
 * Scales a grid component's natural size so that it fits inside its cell while keeping its aspect
 * ratio. Subclasses supply the natural width and height for their settings type. For vertical
 * orientations the width and height are swapped when compared with the cell, because the content
 * is turned.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public abstract class GridComponentAutoSizeCalculatorBase<T> : IComponentAutoSizeCalculator where T : IGridComponentSettings
    {
        public abstract bool IsSupported(IGridComponentSettings settings);
        protected abstract double GetWidth(T settings);
        protected abstract double GetHeight(T settings);

        protected (double width, double height) RecalculateBaseSize(IGridComponentSettings gridComponentSettings, ICellDimension cellDimension)
        {
            // Throws InvalidCastException if the settings are not of type T.
            var settings = (T)gridComponentSettings;
            var width = GetWidth(settings);
            var height = GetHeight(settings);
            var ratio = CalculateRatio(cellDimension, width, height, gridComponentSettings.Orientation);
            // Results are truncated to whole units. The scale factor may be below or above 1, so
            // content can shrink or grow.
            var newWidth = (int)(width * ratio);
            var newHeight = (int)(height * ratio);

            return (newWidth, newHeight);
        }

        protected bool IsHorizontal(Orientation orientation)
        {
            return orientation == Orientation.Horizontal || orientation == Orientation.HorizontalMirrored;
        }

        /// <summary>
        /// Example: a 200x100 cell and 400x100 content give min(0.5, 1) = 0.5 when horizontal, so
        /// 200x50. When vertical they give min(200/100, 100/400) = 0.25, so 100x25.
        /// </summary>
        public double CalculateRatio(ICellDimension cellDimension, double width, double height, Orientation orientation)
        {
            var horizontal = IsHorizontal(orientation);
            var widthRatio = horizontal ? cellDimension.Width / width : cellDimension.Width / height;
            var heightRatio = horizontal ? cellDimension.Height / height : cellDimension.Height / width;
            return Math.Min(widthRatio, heightRatio);
        }
    }
}
