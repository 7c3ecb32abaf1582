using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Resources = Ralsalor.Printing.GridReliant.Properties;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IDisabledSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDisabledSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    /// <summary>
    /// Represents grid-based layout cells service which adds/removes grid cell settings, merges/splits cells and changes cell's height/width.
    /// </summary>
    public abstract class MarkerLayoutServiceBase : IMarkerLayoutService
    {
        private readonly IMarkerSettingsFactory _markerSettingsFactory;

        /// <summary>
        /// Определяет, поддерживает ли сервис меняемый размер носителя.
        /// </summary>
        /// <param name="mediaDimension">Текущие размера носителя.</param>
        /// <returns>Значение, указывающее, поддерживает ли сервис меняемый размер носителя.</returns>
        public abstract bool IsSupported(IMediaDimension mediaDimension);

        /// <summary>
        /// Changes marker's margin.
        /// </summary>
        /// <param name="components">Components list.</param>
        /// <param name="height">Marker height.</param>
        /// <param name="leftInMm">Left margin in mm.</param>
        /// <param name="topInMm">Top margin in mm.</param>
        public abstract void ChangeMargin(IList<IComponentSettings> components, decimal height, decimal leftInMm, decimal topInMm);

        /// <summary>
        /// Changes marker's length.
        /// </summary>
        /// <param name="components">Components list.</param>
        /// <param name="height">Marker height.</param>
        /// <param name="lengthInMm">Length, which will be set to the marker.</param>
        public abstract void ChangeMarkerLength(IList<IComponentSettings> components, decimal height, decimal lengthInMm);

        /// <summary>
        /// Base constructor for MarkerLayoutServiceBase.
        /// </summary>
        /// <param name="markerSettingsFactory">Settings factory.</param>
        protected MarkerLayoutServiceBase(IMarkerSettingsFactory markerSettingsFactory)
        {
            _markerSettingsFactory = markerSettingsFactory;
        }

        #region static private methodsMarkerLayoutServiceBase

        static internal void ReplaceRowLines(IEnumerable<IComponentSettings> components, int rowIndex, IList<IGridComponentSettings> sepGridComponents) =>
            components.OfType<IGridComponentSettings>()
            .Where(e => e.Row == rowIndex).ForEach(e =>
            {
                var pair = sepGridComponents.SingleOrDefault(x => x.Col == e.Col && x.Row == rowIndex - 1);
                if (pair == null || pair.Area != e.Area) return;

                // A Solid line on either side of the shared boundary wins, and both cells are set
                // to match so that the edge looks the same from both sides.
                var enableLines = pair.CellFeatures.Bottom.Type == FrameLineType.Solid || e.CellFeatures.Top.Type == FrameLineType.Solid;
                pair.CellFeatures.Bottom.Type = enableLines ? FrameLineType.Solid : FrameLineType.None;
                e.CellFeatures.Top.Type = enableLines ? FrameLineType.Solid : FrameLineType.None;
            });

        /// <summary>
        /// Exactly one frame is expected; Single throws otherwise.
        /// </summary>
        static internal IFrameSettings GetFrameSettings(IEnumerable<IComponentSettings> components) =>
            components.OfType<IFrameSettings>().Single();
        internal IGridComponentSettings CreateVerticalSplittedCellSettings(int splittCellLocus, IList<IGridComponentSettings> sepGridComponents, int rowIndex, int colIndex, bool isLeft, int area)
        {
            var rowSpan = 1;
            var colSpan = 1;
            // A cell that straddles the new column position and covers this row gets wider. Only
            // its anchor row increments ColSpan, so each span grows exactly once. The new cell
            // itself becomes a covered placeholder with spans of 0.
            var splittedCell = sepGridComponents.SingleOrDefault(e => e.Col < splittCellLocus && e.Col + e.ColSpan > splittCellLocus && e.Row <= rowIndex && e.Row + e.RowSpan > rowIndex);
            if (splittedCell != null)
            {
                if (splittedCell.Row == rowIndex)
                {
                    splittedCell.ColSpan++;
                }
                rowSpan = 0;
                colSpan = 0;
            }
            var horSplResult = sepGridComponents.Single(e => e.Col == colIndex && e.Row == rowIndex);
            var comp = CreateEmptyCellByType(horSplResult, rowIndex, splittCellLocus, rowSpan, colSpan, area);

            // The new cell takes both vertical lines from the reference cell's side that faces it.
            var enableLines = isLeft ? horSplResult.CellFeatures.Right.Type == FrameLineType.Solid : horSplResult.CellFeatures.Left.Type == FrameLineType.Solid;
            comp.CellFeatures.Left.Type = enableLines ? FrameLineType.Solid : FrameLineType.None;
            comp.CellFeatures.Right.Type = enableLines ? FrameLineType.Solid : FrameLineType.None;
            return comp;
        }
        internal IGridComponentSettings CreateHorizontalSplittedCellSettings(int splittCellLocus, IList<IGridComponentSettings> sepGridComponents, int colIndex, int rowIndex, bool isTop, int area)
        {
            var rowSpan = 1;
            var colSpan = 1;
            // This is the row counterpart. Only the anchor column of a straddling cell increments
            // RowSpan, and the new cell is covered with spans of 0.
            var splittedCell = sepGridComponents.SingleOrDefault(e => e.Row < splittCellLocus && e.Row + e.RowSpan > splittCellLocus && e.Col <= colIndex && e.Col + e.ColSpan > colIndex);
            if (splittedCell != null)
            {
                if (splittedCell.Col == colIndex)
                {
                    splittedCell.RowSpan++;
                }
                rowSpan = 0;
                colSpan = 0;
            }
            var verSplResult = sepGridComponents.Single(e => e.Row == rowIndex && e.Col == colIndex);
            var comp = CreateEmptyCellByType(verSplResult, splittCellLocus, colIndex, rowSpan, colSpan, area);

            // The new cell copies the reference cell's facing horizontal line type, whatever that
            // type is.
            var enableSimpleLines = isTop ? verSplResult.CellFeatures.Bottom.Type : verSplResult.CellFeatures.Top.Type;
            comp.CellFeatures.Top.Type = enableSimpleLines;
            comp.CellFeatures.Bottom.Type = enableSimpleLines;
            return comp;
        }

        static internal IList<decimal> GetColumns(int area, IFrameSettings frame)
        {
            var list = frame.Columns;
            // On the back side the list comes from the double-sided frame, and it is null if the
            // frame is not double-sided.
            if (area == MarkerArea.Back) list = (frame as IDoubleSideFrameSettings)?.BackColumns;
            return list!;
        }
        static internal IList<decimal> GetRows(int area, IFrameSettings frame)
        {
            var list = frame.Rows;
            if (area == MarkerArea.Back) list = (frame as IDoubleSideFrameSettings)?.BackRows;
            return list!;
        }
        static internal void ThrowIfIndexOutOfRange(int index, int arrayCount)
        {
            if (index >= 0 && index < arrayCount) return;

            var message = string.Format(CultureInfo.InvariantCulture, Resources.Resources.MarkerLayoutServiceBase_ThrowIfIndexOutOfRange, index, arrayCount - 1);
            throw new ArgumentOutOfRangeException(Resources.Resources.MarkerLayoutServiceBase_ThrowIfIndexOutOfRange_index_argument, message);
        }

        static internal void ReplaceColumnLines(IEnumerable<IComponentSettings> components, int colIndex, IList<IGridComponentSettings> sepGridComponents) =>
            components.OfType<IGridComponentSettings>()
            .Where(e => e.Col == colIndex).ForEach(e =>
            {
                var pair = sepGridComponents.SingleOrDefault(x => x.Row == e.Row && x.Col == colIndex - 1);
                if (pair == null || pair.Area != e.Area) return;

                var enableLines = pair.CellFeatures.Right.Type == FrameLineType.Solid || e.CellFeatures.Left.Type == FrameLineType.Solid;
                pair.CellFeatures.Right.Type = enableLines ? FrameLineType.Solid : FrameLineType.None;
                e.CellFeatures.Left.Type = enableLines ? FrameLineType.Solid : FrameLineType.None;
            });

        static internal IList<IGridComponentSettings> GetGridComponentsFor(IEnumerable<IComponentSettings> components, int area) =>
            components.OfType<IGridComponentSettings>().Where(e => e.Area == area).ToList();
        #endregion

        #region private methods

        /// <summary>
        /// Возвращает индексы рядов, занятых компонентами выбранного ряда.
        /// </summary>
        /// <param name="components">Components list.</param>
        /// <param name="index">Row index.</param>
        /// <param name="area">Marker area.</param>
        /// <returns>Row indices.</returns>
        private static List<int> GetRowLocationsBy(IList<IComponentSettings> components, int index, int area)
        {
            var rowComponents = components.OfType<IGridComponentSettings>().Where(e => e.Row == index && e.Area == area);
            // The loci query is lazy and is evaluated again for each component in the filter
            // below.
            var loci = rowComponents.Select(e => e.Locus);
            return components.OfType<IGridComponentSettings>()
                .Where(e => loci.Contains(e.Locus) && e.Area == area)
                .Select(e => e.Row).Distinct().ToList();
        }

        /// <summary>
        /// Возвращает индексы столбцов, занятых компонентами выбранного столбца.
        /// </summary>
        /// <param name="components">Components list.</param>
        /// <param name="index">Column index.</param>
        /// <param name="area">Marker area.</param>
        /// <returns>Column indices.</returns>
        private static List<int> GetColumnLocationsBy(IList<IComponentSettings> components, int index, int area)
        {
            var columnComponents = components.OfType<IGridComponentSettings>().Where(e => e.Col == index && e.Area == area);
            var loci = columnComponents.Select(e => e.Locus).Distinct().ToList();
            // With more than two distinct loci in the column, the smallest and largest locus
            // values are dropped before the column indices are collected. With two or fewer, all
            // of them are kept.
            if (loci.Count > 2)
            {
                loci.Remove(loci.Min());
                loci.Remove(loci.Max());
            }
            return components.OfType<IGridComponentSettings>()
                .Where(e => loci.Contains(e.Locus) && e.Area == area)
                .Select(e => e.Col).Distinct().ToList();
        }

        /// <summary>
        /// Создает пустую ячейку заданного типа с новыми координатами
        /// </summary>
        /// <param name="type">Тип ячейки.</param>
        /// <param name="row">Row number.</param>
        /// <param name="col">Column number.</param>
        /// <param name="rowSpan">Rows number to span.</param>
        /// <param name="colSpan">Columns number to span.</param>
        /// <param name="area">Marker area.</param>
        /// <returns>Created component settings.</returns>
        private IGridComponentSettings CreateEmptyCellByType(IGridComponentSettings type, int row, int col, int rowSpan, int colSpan, int area)
        {
            // Disabled cells are reproduced as disabled, and all other types become empty text
            // boxes. The locus is kept in both cases so that the new cell belongs to the same
            // region.
            if (type is IDisabledSettings)
            {
                var comp = _markerSettingsFactory.CreateDisabledSettingsFor(Guid.NewGuid());
                comp.Area = area;
                comp.Locus = type.Locus;
                comp.Row = row;
                comp.Col = col;
                comp.RowSpan = rowSpan;
                comp.ColSpan = colSpan;
                return comp;
            }
            else
            {
                return _markerSettingsFactory.NewTextBoxSettingsBuilder()
                .WithId(Guid.NewGuid())
                .WithPlacement()
                .WithRow(row)
                .WithColumn(col)
                .WithRowSpan(rowSpan)
                .WithColumnSpan(colSpan)
                .WithArea(area)
                .WithLocus(type.Locus)
                .Build();
            }
        }
        #endregion

        #region IMarkerLayoutService methods

        /// <summary>
        /// Changes row's height.
        /// </summary>
        /// <param name="components">Components list.</param>
        /// <param name="height">Marker height.</param>
        /// <param name="index">Row index.</param>
        /// <param name="area">Marker area.</param>
        /// <param name="size">New row size.</param>
        public virtual void ChangeRowSize(IList<IComponentSettings> components, decimal height, int index, int area, decimal size)
        {
            var frame = GetFrameSettings(components);
            var rows = GetRows(area, frame);
            var gridComponents = GetGridComponentsFor(components, area);
            // The bound is Count - 1 because the row at index + 1 must also exist.
            ThrowIfIndexOutOfRange(index, rows.Count - 1);

            //Take only that component who has both rows (index and index+1) in row locations.
            var rowComponents = gridComponents.Where(e => e.Row == index);
            var nextRowComponents = gridComponents.Where(e => e.Row == index + 1);
            var loc = rowComponents.Select(e => e.Locus).Distinct().ToList();
            var nextLoc = nextRowComponents.Select(e => e.Locus).Distinct().ToList();
            // Resizing is allowed only when the two adjacent rows hold exactly the same set of
            // loci. Otherwise the boundary between differently styled regions would move.
            if (nextLoc.Count != loc.Count || nextLoc.Any(l => !loc.Contains(l))) return;

            const decimal sizeMinStep = 0.1m;
            // Both rows are resized by the same step in opposite directions, so the sum of the
            // percentages stays unchanged. The usable height is the marker height minus twice the
            // top margin.
            var step = ChangeMarkerSizes(sizeMinStep, size, height - 2 * frame.MarginTopInMm, rows[index], rows[index + 1]);
            rows[index] += step;
            rows[index + 1] -= step;
        }

        /// <summary>
        /// Prepares size to correctly set.
        /// </summary>
        /// <param name="sizeMinStep">sizeMinStep</param>
        /// <param name="newSize">newSize</param>
        /// <param name="size">size</param>
        /// <param name="resizedRows">resizedRows</param>
        /// <param name="nextRows">nextRows</param>
        /// <returns></returns>
        static internal decimal ChangeMarkerSizes(decimal sizeMinStep, decimal newSize, decimal size, decimal resizedRows, decimal nextRows)
        {
            // Worked example: rows 10 and 5, newSize 4, size 100, step 0.1. minStepPercent is 0.1,
            // minSize is min(14, 1) = 1, so the full 4 is returned. With newSize 5, minSize is 0,
            // remainded is 0.1 and the result is 4.9, which leaves 0.1 in the neighbour.
            var minSize = Math.Min(resizedRows + newSize, nextRows - newSize);
            // The minimum step is converted from millimetres into a percentage of the marker. For
            // size 50 it is 0.1 * 100 / 50 = 0.2. A size of zero throws DivideByZeroException.
            var minStepPercent = Math.Round(sizeMinStep * 100 / size, 4);
            if (minSize >= minStepPercent) return newSize;

            var remainded = minStepPercent - minSize;
            // If the shrinking side is already below the minimum by more than the requested
            // change, no change is made at all. This stops the step from reversing direction.
            if (remainded > Math.Abs(newSize)) return decimal.Zero;
            return newSize > decimal.Zero ? newSize - remainded : newSize + remainded;
        }


        /// <summary>
        /// Изменяет размер столбца
        /// </summary>
        /// <param name="components">Компоненты для разметки.</param>
        /// <param name="height">Высота маркера.</param>
        /// <param name="index">Индекс изменяемого столбца.</param>
        /// <param name="area">Сторона маркера на которой редактируем столбец.</param>
        /// <param name="size">Новый размер.</param>
        public virtual void ChangeColumnSize(IList<IComponentSettings> components, decimal height, int index, int area, decimal size)
        {
            var frame = GetFrameSettings(components);
            var columns = GetColumns(area, frame);
            var gridComponents = GetGridComponentsFor(components, area);
            // The bound is Count - 1 because the column at index + 1 must also exist.
            ThrowIfIndexOutOfRange(index, columns.Count - 1);

            //Берем только тот компонент у которого оба столбца (index и index+1) есть в locations
            var columnComponents = gridComponents.Where(e => e.Col == index);
            var nextColumnComponents = gridComponents.Where(e => e.Col == index + 1);
            var loc = columnComponents.Select(e => e.Locus).Distinct().ToList();
            var nextLoc = nextColumnComponents.Select(e => e.Locus).Distinct().ToList();
            // This is the column counterpart of the locus check in ChangeRowSize. Columns index
            // and index+1 must carry the same set of loci.
            if (loc.Count != nextLoc.Count || loc.Any(l => !nextLoc.Contains(l))) return;

            // Width comes from the frame, and the marker height parameter is not used here.
            var width = frame.Width - 2 * frame.MarginLeftInMm;
            const decimal sizeMinStep = 0.1m;
            var step = ChangeMarkerSizes(sizeMinStep, size, width, columns[index], columns[index + 1]);
            columns[index] += step;
            columns[index + 1] -= step;
        }

        /// <summary>
        /// Removes row.
        /// </summary>
        /// <param name="components">Components list.</param>
        /// <param name="height">Marker height.</param>
        /// <param name="index">Row index.</param>
        /// <param name="area">Marker area.</param>
        public virtual void RemoveRow(IList<IComponentSettings> components, decimal height, int index, int area)
        {
            var frame = GetFrameSettings(components);
            var rows = GetRows(area, frame);
            var topLocations = GetRowLocationsBy(components, index, area);
            // Removal is refused when only one row carries the loci of the selected row, so a
            // locus region never loses its last row.
            if (topLocations.Count == 1) return;

            //Процентный размер удаляемого ряда будет разделен между оставшимися  
            var sum = decimal.Zero;
            // The rows are indexed before the index is checked, so an invalid index may first
            // throw from the list indexer instead.
            foreach (var ind in topLocations) sum += rows[ind];

            ThrowIfIndexOutOfRange(index, rows.Count);
            // The frame's row count tracks only the front side.
            if (area == MarkerArea.Front) frame.RowsNumber--; //Change rows number only for front area
            var topRow = rows[index]; //Remember value before removing
            topLocations.Remove(index);
            // The removed row's share is spread over the remaining rows of the same loci in
            // proportion to their size. Example: rows 20, 30, 50 with 30 removed gives sum 100; 20
            // becomes 20 * 100 / 70 = 28.5714 and 50 becomes 71.4286.
            foreach (var l in topLocations) rows[l] = Math.Round(rows[l] * sum / (sum - topRow), 4);
            rows.RemoveAt(index);
            var total = rows.Sum();
            // Rounding to four decimals can make the sum drift. The last row absorbs the residue
            // so that the total is exactly 100.
            rows[rows.Count - 1] += 100 - total; //To fix a difference
            var comps = GetGridComponentsFor(components, area);
            // A cell that starts in the removed row and spans further hands its span to the cell
            // directly below it, which becomes the new anchor. This must happen before the
            // components are removed and the rows are shifted.
            comps.Where(e => e.Row == index && e.RowSpan > 1).ForEach(e =>
            {
                var newLine = comps.Single(e1 => e1.Row == index + 1 && e1.Col == e.Col);
                newLine.RowSpan = e.RowSpan - 1;
                newLine.ColSpan = e.ColSpan;
                e.RowSpan = 1;
            });
            // Cells that started above the removed row and covered it lose one row of span.
            comps.Where(e => e.Row < index && e.Row + e.RowSpan > index).ForEach(e => e.RowSpan--);
            comps.Where(e => e.Row == index).ForEach(e => components.Remove(e));
            comps.Where(e => e.Row > index).ForEach(e => e.Row--);
            // After the shift, the former row index + 1 is now at index. Its top line and the
            // bottom line of the row above are set to Solid if either of them was Solid.
            ReplaceRowLines(components, index, comps);
        }

        /// <summary>
        /// Удаляет столбец.
        /// </summary>
        /// <param name="components">Компоненты для разметки.</param>
        /// <param name="height">Высота маркера.</param>
        /// <param name="index">Индекс удаляемого столбца.</param>
        /// <param name="area">Сторона маркера на которой удаляем столбец.</param>
        public virtual void RemoveColumn(IList<IComponentSettings> components, decimal height, int index, int area)
        {
            var frame = GetFrameSettings(components);
            var columns = GetColumns(area, frame);
            var leftLocations = GetColumnLocationsBy(components, index, area);
            // This mirrors RemoveRow: the last column of a locus region cannot be removed.
            if (leftLocations.Count == 1) return;

            //Процентный размер удаляемого столбца будет разделен между оставшимися  
            var sum = decimal.Zero;
            foreach (var ind in leftLocations) sum += columns[ind];

            ThrowIfIndexOutOfRange(index, columns.Count);
            if (area == MarkerArea.Front) frame.ColumnsNumber--;
            var leftColumn = columns[index]; //Remember value before removing
            leftLocations.Remove(index);
            // The removed column's share is redistributed in proportion among the remaining
            // columns of the same loci.
            foreach (var l in leftLocations) columns[l] = Math.Round(columns[l] * sum / (sum - leftColumn), 4);
            columns.RemoveAt(index);
            var total = columns.Sum();
            columns[columns.Count - 1] += 100 - total; //To fix a difference
            var comps = GetGridComponentsFor(components, area);
            // A spanning cell anchored in the removed column passes its span to the cell to its
            // right.
            comps.Where(e => e.Col == index && e.ColSpan > 1).ForEach(e =>
            {
                var newLine = comps.Single(e1 => e1.Col == index + 1 && e1.Row == e.Row);
                newLine.ColSpan = e.ColSpan - 1;
                newLine.RowSpan = e.RowSpan;
                e.ColSpan = 1;
            });
            comps.Where(e => e.Col < index && e.Col + e.ColSpan > index).ForEach(e => e.ColSpan--);
            comps.Where(e => e.Col == index).ForEach(e => components.Remove(e));
            comps.Where(e => e.Col > index).ForEach(e => e.Col--);
            // Frame lines are joined across the new boundary between columns index - 1 and index.
            ReplaceColumnLines(components, index, comps);
        }

        /// <summary>
        /// Добавляет ряд над или под выбранным рядом
        /// </summary>
        /// <param name="components">Компоненты для разметки.</param>
        /// <param name="height">Высота маркера.</param>
        /// <param name="index">Индекс опорного ряда.</param>
        /// <param name="area">Сторона маркера на которой добавляем ряд.</param>
        /// <param name="placement">Смещение от опорного ряда(1/0).</param>
        public virtual void AddRow(IList<IComponentSettings> components, decimal height, int index, int area, int placement)
        {
            var rowIndex = index + placement;
            var frame = GetFrameSettings(components);
            var rows = GetRows(area, frame);
            var columns = GetColumns(area, frame);
            var rowLoci = GetRowLocationsBy(components, index, area);

            // Count + 1 is used because inserting after the last row (rowIndex == Count) is valid.
            ThrowIfIndexOutOfRange(rowIndex, rows.Count + 1);
            decimal sumRows = 0;
            foreach (var t in rowLoci)
            {
                sumRows += rows[t];
            }
            // The new row takes an equal share of the loci rows, and the existing rows shrink
            // proportionally. Example: rows 40 and 60 give a sum of 100 and a part of 33.3333; 40
            // becomes 26.6667 and 60 becomes 40.
            var partRows = Math.Round(sumRows / (rowLoci.Count + 1), 4);
            foreach (var t in rowLoci) rows[t] = Math.Round(rows[t] * (sumRows - partRows) / sumRows, 4);
            if (area == MarkerArea.Front) frame.RowsNumber++; //Change rows number only for front area
            rows.Insert(rowIndex, partRows);
            var total = rows.Sum();
            rows[rows.Count - 1] += 100 - total; //To fix a difference

            var grComp = GetGridComponentsFor(components, area);
            // Existing cells are shifted down before the new cells are created, so that the
            // lookups by row refer to the shifted coordinates.
            grComp.Where(e => e.Row >= rowIndex).ForEach(e => e.Row++);

            var isAbove = rowIndex > 0;
            // This is the position of the reference row after the shift. It is used to copy the
            // cell type, locus and frame lines into the new cells.
            var indNewRow = placement == 0 ? index + 1 : index;
            for (int i = 0; i < columns.Count; i++)
            {
                // One cell is added per column. Cells that fall inside a span crossing the new row
                // get span 0 and extend that span instead.
                components.Add(CreateHorizontalSplittedCellSettings(rowIndex, grComp, i, indNewRow, isAbove, area));
            }
        }

        /// <summary>
        /// Добавляет столбец слева или справа от выбранного столбца
        /// </summary>
        /// <param name="components">Компоненты для разметки.</param>
        /// <param name="index">Индекс опорного столбца.</param>
        /// <param name="area">Сторона маркера на которой добавляем столбец.</param>
        /// <param name="placement">Смещение от опорного столбца(1/0).</param>
        public virtual void AddColumn(IList<IComponentSettings> components, int index, int area, int placement)
        {
            var colIndex = index + placement;
            var frame = GetFrameSettings(components);
            var rows = GetRows(area, frame);
            var columns = GetColumns(area, frame);
            var colLoci = GetColumnLocationsBy(components, index, area);

            // Count + 1 is used because appending after the last column is valid.
            ThrowIfIndexOutOfRange(colIndex, columns.Count + 1);
            decimal sumColomns = 0;
            foreach (var t in colLoci)
            {
                sumColomns += columns[t];
            }
            var partColumns = Math.Round(sumColomns / (colLoci.Count + 1), 4);
            foreach (var t in colLoci) columns[t] = Math.Round(columns[t] * (sumColomns - partColumns) / sumColomns, 4);
            if (area == MarkerArea.Front) frame.ColumnsNumber++;
            columns.Insert(colIndex, partColumns);
            var total = columns.Sum();
            columns[columns.Count - 1] += 100 - total; //To fix a difference

            var grComp = GetGridComponentsFor(components, area);
            // Columns are shifted right first so that indNewRow refers to the reference column's
            // new position.
            grComp.Where(e => e.Col >= colIndex).ForEach(e => e.Col++);

            var isLeft = colIndex > 0;
            var indNewRow = placement == 0 ? index + 1 : index;
            for (int i = 0; i < rows.Count; i++)
            {
                // The arguments are passed as the row and the reference column, matching the
                // method's order of rowIndex followed by colIndex.
                components.Add(CreateVerticalSplittedCellSettings(colIndex, grComp, i, indNewRow, isLeft, area));
            }
        }

        /// <summary>
        /// Объединяет ячейки
        /// </summary>
        /// <param name="components">Компоненты для разметки.</param>
        /// <param name="height">Высота маркера.</param>
        /// <param name="rowIndex">Индекс ряда выделенной группы компонентов</param>
        /// <param name="rowSpan">Количество объединяемых рядов</param>
        /// <param name="colIndex">Индекс колонки выделенной группы компонентов</param>
        /// <param name="colSpan">Количество объединяемых колонок</param>
        /// <param name="area">Сторона маркера на которой объединяем ячейки</param>
        public virtual void MergeArea(IList<IComponentSettings> components, decimal height, int rowIndex, int rowSpan, int colIndex, int colSpan, int area)
        {
            var frame = GetFrameSettings(components);
            var columns = GetColumns(area, frame);
            var rows = GetRows(area, frame);
            var colRange = columns.Count;
            var rowRange = rows.Count;
            if (colIndex < 0 || colIndex + colSpan > colRange)
            {
                var message = string.Format(CultureInfo.InvariantCulture, Resources.Resources.MarkerLayoutServiceBase_MergeArea,
                    colIndex, colRange - 1, colSpan);
                throw new ArgumentOutOfRangeException(Resources.Resources.MarkerLayoutServiceBase_MergeArea_colIndex_argument, message);
            }
            if (rowIndex < 0 || rowIndex + rowSpan > rowRange)
            {
                var message = string.Format(CultureInfo.InvariantCulture, Resources.Resources.MarkerLayoutServiceBase_MergeArea,
                    rowIndex, rowRange - 1, rowSpan);
                throw new ArgumentOutOfRangeException(Resources.Resources.MarkerLayoutServiceBase_MergeArea_rowIndex_argument, message);
            }
            var cmp = GetGridComponentsFor(components, area);
            var mergedArea = cmp.Single(e => e.Row == rowIndex && e.Col == colIndex);

            //Исключать из процесса объединения компоненты с другим loсus.
            var regionElements = cmp
                .Where(e => e.Row >= rowIndex && e.Row < rowIndex + rowSpan &&
                            e.Col >= colIndex && e.Col < colIndex + colSpan &&
                            e.Locus == mergedArea.Locus).ToList();

            // If nothing else with the same locus lies in the region, the merge is a no-op.
            if (regionElements.All(e => e.Equals(mergedArea))) return;
            regionElements.ForEach(e =>
            {
                // The anchor is included here and gets its span back below. Cells of another locus
                // keep their spans and are not absorbed.
                e.RowSpan = 0;
                e.ColSpan = 0;
            });

            // The spans are taken as requested, even if cells of another locus lie inside the
            // rectangle.
            mergedArea.RowSpan = rowSpan;
            mergedArea.ColSpan = colSpan;
        }

        /// <summary>
        /// Разбивает ячейку
        /// </summary>
        /// <param name="components">Компоненты для разметки.</param>
        /// <param name="height">Высота маркера.</param>
        /// <param name="rowIndex">Индекс ячейки для которой нужно разбить ячейку(строка)</param>
        /// <param name="colIndex">Индекс ячейки для которой нужно разбить ячейку(столбец)</param>
        /// <param name="area">Сторона маркера на которой объединяем ячейки</param>
        public virtual void SplitArea(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area)
        {
            var frame = GetFrameSettings(components);
            var columns = GetColumns(area, frame);
            var rows = GetRows(area, frame);
            var colRange = columns.Count;
            var rowRange = rows.Count;
            if (colIndex < 0 || colIndex >= colRange)
            {
                var message = string.Format(CultureInfo.InvariantCulture, Resources.Resources.MarkerLayoutServiceBase_ThrowIfIndexOutOfRange, colIndex, colRange - 1);
                throw new ArgumentOutOfRangeException(Resources.Resources.MarkerLayoutServiceBase_MergeArea_colIndex_argument, message);
            }
            if (rowIndex < 0 || rowIndex >= rowRange)
            {
                var message = string.Format(CultureInfo.InvariantCulture, Resources.Resources.MarkerLayoutServiceBase_ThrowIfIndexOutOfRange, rowIndex, rowRange - 1);
                throw new ArgumentOutOfRangeException(Resources.Resources.MarkerLayoutServiceBase_MergeArea_rowIndex_argument, message);
            }
            var cmp = GetGridComponentsFor(components, area);
            var splitArea = cmp.Single(e => e.Row == rowIndex && e.Col == colIndex);
            // Every cell in the anchor's span with the same locus returns to a 1x1 cell, and this
            // includes the anchor itself.
            cmp.Where(e => e.Row >= rowIndex && e.Row < rowIndex + splitArea.RowSpan
                                             && e.Col >= colIndex && e.Col < colIndex + splitArea.ColSpan
                                             //и одинаковый стиль ячейки
                                             && e.Locus == splitArea.Locus).ToList().ForEach(e =>
                                             {
                                                 e.ColSpan = 1;
                                                 e.RowSpan = 1;
                                             });
        }
        #endregion
    }
}
