/*
 * Checks that starring a medium on the new-document page survives building the page again. The
 * star set on one page is expected to reach the per-user favourites manager resolved from the
 * SQLite-backed settings container, and a second page built over the same two media reads it back.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Service.MediaDimensionDescription;
using Ralsalor.Core;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.ViewModels.NewDocument;
using Ralsalor.Tests.P026;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P028
{
    [Collection("SQLite")]
    public class FavoriteMediaTests
    {
        [Fact]
        public void MediumStarredOnTheNewPage_IsStarredWhenThePageIsBuiltAgain()
        {
            using (var fixture = new DatabaseFixture())
            using (var container = fixture.SettingsContainer())
            {
                // 026's manager over the per-user settings file; the page needs nothing else to list media.
                var favorites = container.Resolve<IFavoriteProfileSettingsManager>();
                // Each call builds a new page over the same two media. The favourites manager is
                // the one argument both pages share, so it is what carries the star across.
                NewDocumentWithMediaSelectorViewModel Page()
                {
                    var page = new NewDocumentWithMediaSelectorViewModel(null, new EventAggregator(), null, favorites, new IMediaDimensionDescriptionBuilder[0]);
                    page.Initialize(new List<IMedia> { Catalog.Medium(5, "M5", 1, 1, PrintersCodes.T1000), Catalog.Medium(6, "M6", 2, 1, PrintersCodes.T1000) });
                    return page;
                }

                Page().AllMediaList.Single(e => e.Media.Id == 6).Favorite = true;
                // The rebuilt page must report medium 6 alone as starred, not medium 5.
                Assert.Equal(new[] { 6 }, Page().AllMediaList.Where(e => e.Favorite).Select(e => e.Media.Id));
            }
        }
    }
}
