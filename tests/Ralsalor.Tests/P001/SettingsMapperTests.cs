/*
 * Checks the two settings mappers and the cloud JSON converters. The first test sends two objects
 * through RalsalorToCloudSettingsMapper and back through CloudToRalsalorSettingsMapper: a text box
 * with subscript metadata and a top frame line, and a 1D barcode. It checks that each nested
 * object changes type in both directions and that every value that was set survives. The second
 * test shows that image bytes shrink on the desktop side and come back exact for the cloud. The
 * third reads a JSON array whose elements are chosen by a numeric type field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Norbeza.Core.Components.Converters.Cloud;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Core.Components.Services.Concrete;
using Xunit;

namespace Ralsalor.Tests.P001
{
    public class SettingsMapperTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own pair of
        /// mappers.
        /// </summary>
        private readonly RalsalorToCloudSettingsMapper _toCloud = new RalsalorToCloudSettingsMapper();
        private readonly CloudToRalsalorSettingsMapper _toDesktop = new CloudToRalsalorSettingsMapper();

        [Fact]
        public void TextBoxAndBarcode_MapToCloudAndBack()
        {
            // A fresh Guid means the Id assertion below can only pass if the mapper copies the Id
            // across.
            var id = Guid.NewGuid();
            // The metadata marks one character at offset 1, the 2 in H2O, as subscript.
            var textBox = new TextBoxSettings
            {
                Id = id, Row = 1, ColSpan = 2, FontSize = 2.5m, Bold = Bold.On,
                DataSource = new ComponentTextDataSource
                {
                    Text = "H2O",
                    Metadata = new List<ITextMetadata> { new TextMetadata { Offset = 1, Length = 1, Alignment = BaselineAlignment.Subscript } }
                }
            };
            textBox.CellFeatures.Top = new CellSideFeatures(FrameLineType.Solid, 0.5m);
            var barcode = new Barcode1DSettings { CodeType = BarcodeType.Ean13, ShowText = true, InvertColors = null };

            // Assert.IsType returns the cast object. Each nested part is checked for its cloud
            // type, so a desktop object passed through unchanged would fail here.
            var cloudText = Assert.IsType<CloudTextBoxSettings>(_toCloud.Map(textBox));
            var cloudSource = Assert.IsType<CloudComponentTextDataSource>(cloudText.DataSource);
            Assert.IsType<CloudTextMetadata>(cloudSource.Metadata.Single());
            Assert.IsType<CloudCellSideFeatures>(cloudText.CellFeatures.Top);

            var text = Assert.IsType<TextBoxSettings>(_toDesktop.Map(cloudText));
            // Both sides are object arrays of boxed values compared element by element, so one
            // assertion checks five properties.
            Assert.Equal(new object[] { id, 1, 2, 2.5m, Bold.On }, new object[] { text.Id, text.Row, text.ColSpan, text.FontSize, text.Bold });
            var source = Assert.IsType<ComponentTextDataSource>(text.DataSource);
            Assert.Equal("H2O", source.Text);
            var metadata = Assert.IsType<TextMetadata>(source.Metadata.Single());
            Assert.Equal((1, 1, BaselineAlignment.Subscript), (metadata.Offset, metadata.Length, metadata.Alignment));
            Assert.Equal((FrameLineType.Solid, 0.5m), (text.CellFeatures.Top.Type, text.CellFeatures.Top.Thickness));

            var code = Assert.IsType<Barcode1DSettings>(_toDesktop.Map(_toCloud.Map(barcode)));
            Assert.Equal((BarcodeType.Ean13, true), (code.CodeType, code.ShowText));
            // Unset InvertColors becomes false in the cloud and stays false on the way back.
            Assert.False(code.InvertColors);
        }

        [Fact]
        public void ImageBytes_AreCompressedOnDesktopAndRestoredForCloud()
        {
            // A thousand equal bytes compress well, so the desktop copy must come out shorter.
            var raw = Enumerable.Repeat((byte)7, 1000).ToArray();

            var desktop = Assert.IsType<ImageSettings>(_toDesktop.Map(new CloudImageSettings { ImageData = raw, ImageWidth = 10 }));
            Assert.True(desktop.ImageData.Length < raw.Length);
            Assert.Equal(10, desktop.ImageWidth);

            var cloud = Assert.IsType<CloudImageSettings>(_toCloud.Map(desktop));
            // Mapping the compressed desktop image back must give the original thousand bytes
            // exactly.
            Assert.Equal(raw, cloud.ImageData);
        }

        [Fact]
        public void CloudJson_ReadsSettingsByNumericType_AndUnknownTypeAsTextBox()
        {
            var settings = new JsonSerializerSettings
            {
                Converters = { new CloudSettingsJsonConverter(), new CloudDataSourceJsonConverter(), new CloudTextMetadataJsonConverter() }
            };
            // The assertions below expect the following. Type 5 gives a barcode whose codeType 6
            // reads as Ean13 and whose dataSource of type 0 is a text source. Type 99 gives a text
            // box, and an element with no type at all gives null.
            var json = "[{\"type\":5,\"codeType\":6,\"dataSource\":{\"type\":0,\"text\":\"590\",\"metadata\":[{\"offset\":0,\"length\":1}]}},{\"type\":99},{\"row\":3}]";

            var list = JsonConvert.DeserializeObject<List<ICloudComponentSettings>>(json, settings);

            var barcode = Assert.IsType<CloudBarcode1DSettings>(list[0]);
            Assert.Equal(BarcodeType.Ean13, barcode.CodeType);
            var source = Assert.IsType<CloudComponentTextDataSource>(barcode.DataSource);
            Assert.Equal("590", source.Text);
            Assert.Equal(1, source.Metadata.Single().Length);
            Assert.IsType<CloudTextBoxSettings>(list[1]);
            Assert.Null(list[2]);
        }
    }
}
