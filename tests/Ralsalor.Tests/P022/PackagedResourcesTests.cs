using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;
using Prism.Unity;
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.DataImport;
using Ralsalor.Printing.GridReliant.DataImport.Validators;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Rendering.Drawing;
using Xunit;

namespace Ralsalor.Tests.P022
{
    public class PackagedResourcesTests
    {
        /// <summary>
        /// A hidden key of Properties.Resources comes back as its number: the message of a refused
        /// import count. (The ribbon groups that read the same set hold WPF types and do not load
        /// under Mono.)
        /// </summary>
        [Fact]
        public void RefusedImportCount_GetsItsHiddenMessageAsANumber()
        {
            var settings = Enumerable.Range(0, 10).Select(i => new SettingsContext("0")).ToList();
            var context = new GridReliantSettingsContext(new List<SettingsContext>(), settings, false);

            Assert.Equal(new[] { "13479" }, new MarkerCountSettingsValidator().GetErrors(new List<IDataRow>(), context));
        }

        /// <summary>
        /// The provider the module registers reads the symbol font from the Resources assembly
        /// beside the program. (Measuring with it needs GDI+: libgdiplus 6.1 makes no font of a
        /// private family that is not installed.)
        /// </summary>
        [Fact]
        public void SymbolFont_IsLoadedFromTheResourcesAssembly()
        {
            var container = new UnityContainerExtension();
            container.RegisterSingleton<IRalsalorFontFamilyProvider, RalsalorFontFamilyProvider>();

            Assert.Equal("RalsalorSymbol", container.Resolve<IRalsalorFontFamilyProvider>().RalsalorSymbolFont.Name);
        }
    }
}
