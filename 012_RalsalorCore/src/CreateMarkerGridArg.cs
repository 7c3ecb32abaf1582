namespace Ralsalor.Core
{
    /// <summary>
    /// Rows and columns of the grid a new marker is created with.
    /// </summary>
    public readonly struct CreateMarkerGridArg
    {
        public CreateMarkerGridArg(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }

        public int Column { get; }
    }
}
