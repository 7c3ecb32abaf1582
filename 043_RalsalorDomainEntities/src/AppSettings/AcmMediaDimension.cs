/*
 * Media dimension that adds a grid of rows and columns to the base dimension fields, with the
 * margins and size of both the sheet and a header.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class AcmMediaDimension : MediaDimension, IAcmMediaDimension
    {
        public int Rows { get; set; }

        public int Columns { get; set; }

        public int SheetTopMargin { get; set; }

        public int SheetLeftMargin { get; set; }

        public int HeaderLeftMargin { get; set; }

        public int HeaderTopMargin { get; set; }

        public int HeaderWidth { get; set; }

        public int HeaderHeight { get; set; }

        public int SheetWidth { get; set; }

        public int SheetHeight { get; set; }

        /// <summary>
        /// Fixed to false and has no setter, so it cannot be switched on.
        /// </summary>
        public bool IsFitNeeded => false;

        public bool IsVerticalPlacement { get; set; }
    }
}
