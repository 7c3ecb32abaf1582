/*
 * Makes cell borders in a settings grid consistent: wherever a cell has a visible edge, the
 * neighbour sharing that edge gets its facing edge set to Solid, so the line shows from both
 * sides. Edges are only added, never removed, and outer grid edges have no neighbour and are left
 * alone.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Printing.GridReliant.Services.MediaChangeServices
{
    public class MissingFrameRepairer : IMissingFrameRepairer
    {
        public void Repair(IGridComponentSettings[,] settingsMatrix)
        {
            // Dimension 0 is rows (x in the helpers) and dimension 1 is columns (y); every cell
            // must be non-null, or the CellFeatures access throws.
            for (var i = 0; i < settingsMatrix.GetLength(0); i++)
            {
                for (var j = 0; j < settingsMatrix.GetLength(1); j++)
                {
                    // Runs one pass only; a repaired edge is always set to Solid, never None, so
                    // the pass needs no repeat.
                    RepairLeft(settingsMatrix, i, j);
                    RepairRight(settingsMatrix, i, j);
                    RepairTop(settingsMatrix, i, j);
                    RepairBottom(settingsMatrix, i, j);
                }
            }
        }

        private static void RepairLeft(IGridComponentSettings[,] e, int x, int y)
        {
            // A None edge changes nothing, so the neighbour keeps its own setting; the y check
            // stops the first column from reaching index -1.
            if (e[x, y].CellFeatures.Left.Type == FrameLineType.None) return;
            if (y <= 0) return;

            // The neighbour always gets a Solid edge, whatever line type this cell uses.
            e[x, y - 1].CellFeatures.Right.Type = FrameLineType.Solid;
        }

        private static void RepairRight(IGridComponentSettings[,] e, int x, int y)
        {
            if (e[x, y].CellFeatures.Right.Type == FrameLineType.None) return;
            // Example: in a 2×3 grid, cell [0,0] with a Dashed right edge sets [0,1].Left to
            // Solid, while cell [0,2] is in the last column and is skipped.
            if (y >= e.GetLength(1) - 1) return;

            e[x, y + 1].CellFeatures.Left.Type = FrameLineType.Solid;
        }

        private static void RepairTop(IGridComponentSettings[,] e, int x, int y)
        {
            if (e[x, y].CellFeatures.Top.Type == FrameLineType.None) return;
            if (x <= 0) return;

            e[x - 1, y].CellFeatures.Bottom.Type = FrameLineType.Solid;
        }

        private static void RepairBottom(IGridComponentSettings[,] e, int x, int y)
        {
            if (e[x, y].CellFeatures.Bottom.Type == FrameLineType.None) return;
            if (x >= e.GetLength(0) - 1) return;

            e[x + 1, y].CellFeatures.Top.Type = FrameLineType.Solid;
        }
    }
}
