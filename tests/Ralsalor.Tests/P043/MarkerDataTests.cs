/*
 * Checks that MarkerData.MinimalValidVersion is 3.11 when its metadata JSON holds an entry, and
 * 2.17 when the array is empty or the metadata is null.
 */
using System;
using Ralsalor.Domain.Entities;
using Xunit;

namespace Ralsalor.Tests.P043
{
    public class MarkerDataTests
    {
        [Theory]
        [InlineData("[{\"Format\":\"0.00\"}]", "3.11")]
        [InlineData("[]", "2.17")]
        [InlineData(null, "2.17")]
        public void MinimalValidVersion_RisesOnlyWhenDataCarriesMetaData(string metaData, string expected)
        {
            var data = new MarkerData { Value = "12", MetaData = metaData };

            Assert.Equal(Version.Parse(expected), data.MinimalValidVersion);
        }
    }
}
