/*
 * Adds to the paper-sheet dimension contract a header rectangle given by its left and top margins,
 * width and height.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IAcmMediaDimension : IPaperSheetMediaDimension, IMediaDimension
    {
        int HeaderLeftMargin { get; set; }
        int HeaderTopMargin { get; set; }
        int HeaderWidth { get; set; }
        int HeaderHeight { get; set; }
    }
}
