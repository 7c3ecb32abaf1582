using System;
using System.Windows;
using Ralsalor.Core.Registry;

namespace Ralsalor.CompositePresentation.Registry
{
    /// <summary>
    /// Merges the resource dictionaries that installers and modules bring (data templates, styles)
    /// into the application resources.
    /// </summary>
    public class MergeDictionaryRegistry : IMergeDictionaryRegistry
    {
        private readonly IApplicationWrapper _applicationWrapper;

        public MergeDictionaryRegistry(IApplicationWrapper applicationWrapper)
        {
            _applicationWrapper = applicationWrapper;
        }

        public void AddDictionaryResource(Uri packUri)
        {
            _applicationWrapper.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = packUri });
        }
    }
}
