/*
 * Extends the card grid with horizontal and vertical spacers and a header rectangle given by its
 * margins and size.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPfcMediaDimension : ICardMediaDimension, IMediaDimension
    {
        double HorizontalSpacer { get; set; }
        double VerticalSpacer { get; set; }
        int HeaderLeftMargin { get; set; }
        int HeaderTopMargin { get; set; }
        int HeaderWidth { get; set; }
        int HeaderHeight { get; set; }
    }
}
