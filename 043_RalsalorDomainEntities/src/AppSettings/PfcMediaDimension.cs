/*
 * Card grid media dimension: rows and columns of cards with card margins and size, a
 * column-placement flag, vertical and horizontal spacers, and header margins and size.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PfcMediaDimension : MediaDimension, IPfcMediaDimension
    {
        public int Rows { get; set; }

        public int Columns { get; set; }

        public int CardTopMargin { get; set; }

        public int CardLeftMargin { get; set; }

        public int CardWidth { get; set; }

        public int CardHeight { get; set; }

        public bool IsColumnPlacement { get; set; }

        public double VerticalSpacer { get; set; }

        public double HorizontalSpacer { get; set; }

        public int HeaderLeftMargin { get; set; }

        public int HeaderTopMargin { get; set; }

        public int HeaderWidth { get; set; }

        public int HeaderHeight { get; set; }
    }
}
