/*
 * Checks how the component data source service switches a text box between fixed and editable text
 * and how it classifies a variable source. It then checks the format of the MD5 hash builder's
 * digest. Each test hands its own settings object to the shared service and reads the result back
 * through that service.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core.Builders;
using Ralsalor.Core.Services;
using Xunit;

namespace Ralsalor.Tests.P012
{
    public class ComponentDataSourceServiceTests
    {
        /// <summary>
        /// Built with an empty array of data source readers, since these tests call only the fixing
        /// and source-kind methods.
        /// </summary>
        private readonly ComponentDataSourceService _service = new ComponentDataSourceService(new IComponentDataSourceReader[0]);

        [Fact]
        public void AFixedTextIsReadWithItsMetadata_AndUnfixingDropsTheText()
        {
            // Offset 1 and length 1 select the "2" of "H2O", which is marked as subscript.
            var metadata = new List<ITextMetadata> { new TextMetadata { Offset = 1, Length = 1, Alignment = BaselineAlignment.Subscript } };
            var settings = new TextBoxSettings();
            _service.SetFixed(settings, true, "H2O", metadata);

            Assert.True(_service.IsFixed(settings));
            Assert.False(_service.IsEditable(settings));
            var text = _service.GetFixedText(settings);
            Assert.Equal("H2O", text.Text);
            // Same rather than Equal: the metadata list given to SetFixed comes back as that very
            // instance.
            Assert.Same(metadata, text.Metadata);

            _service.SetFixed(settings, false, "H2O", null);

            Assert.True(_service.IsEditable(settings));
            // After unfixing, the data source keeps null text, while GetFixedText reports it as an
            // empty string.
            Assert.Equal(string.Empty, _service.GetFixedText(settings).Text);
            Assert.Null(((IComponentTextDataSource)settings.DataSource).Text);
        }

        [Fact]
        public void AVariableSourceIsNeitherFixedNorEditable()
        {
            var settings = new TextBoxSettings { DataSource = new ComponentVariableDataSource() };

            Assert.True(_service.IsVariable(settings));
            Assert.False(_service.IsFixed(settings));
            Assert.False(_service.IsEditable(settings));
        }

        [Fact]
        public void Md5HashBuilder_GivesTheUppercaseHexDigest()
        {
            // Expects the well-known MD5 digest of "abc", written in uppercase hex.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", new Md5HashBuilder().BuildFor("abc"));
            // Cloud saving merges templates by this hash, so texts that differ only in accented
            // letters must not share it.
            Assert.NotEqual(new Md5HashBuilder().BuildFor("Zähler"), new Md5HashBuilder().BuildFor("Zöhler"));
        }
    }
}
