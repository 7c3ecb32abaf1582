/*
 * Edits a marker layout held in a list of component settings for one kind of media. It handles row
 * and column sizes, adding and removing rows and columns, margins and marker length. It also
 * merges or splits cells addressed by row, column and area.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    /// <summary>
    /// A layout strategy for some media; check IsSupported with the media dimension before
    /// calling any edit.
    /// </summary>
    public interface IMarkerLayoutService
    {
        bool IsSupported(IMediaDimension mediaDimension);
        void ChangeRowSize(IList<IComponentSettings> components, decimal height, int index, int area, decimal size);
        void ChangeColumnSize(IList<IComponentSettings> components, decimal height, int index, int area, decimal size);
        void RemoveRow(IList<IComponentSettings> components, decimal height, int index, int area);
        void RemoveColumn(IList<IComponentSettings> components, decimal height, int index, int area);
        void AddRow(IList<IComponentSettings> components, decimal height, int index, int area, int placement);
        /// <summary>
        /// AddColumn takes no media height, unlike the other edits.
        /// </summary>
        void AddColumn(IList<IComponentSettings> components, int index, int area, int placement);
        void ChangeMargin(IList<IComponentSettings> components, decimal height, decimal leftInMm, decimal topInMm);
        void ChangeMarkerLength(IList<IComponentSettings> components, decimal height, decimal lengthInMm);
        /// <summary>
        /// The merged block starts at rowIndex and colIndex and covers rowSpan rows and colSpan
        /// columns within the given area.
        /// </summary>
        void MergeArea(IList<IComponentSettings> components, decimal height, int rowIndex, int rowSpan, int colIndex, int colSpan, int area);
        void SplitArea(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area);
    }
}
