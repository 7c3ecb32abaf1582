/*
 * Turns row and column sizes, a computed grid dimension and component settings into dynamic grid
 * rows and columns. It also computes WPF margins from a frame and a resolution.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IComponentsToGridService
    {
        IDynamicGridRow[] CalculateGridRows(IList<decimal> rows, IMarkerGridDimension markerGridDimension,
            IList<IComponentSettings> settings, Action<int,decimal> sizeManuallyChangedAction);

        IDynamicGridColumn[] CalculateGridColumns(IList<decimal> cols, IMarkerGridDimension markerGridDimension,
            IList<IComponentSettings> settings, Action<int, decimal> columnWidthModifiedAction);

        Thickness CalculateGridMargins(IFrameSettings newFrame, IResolution resolution);
    }
}
