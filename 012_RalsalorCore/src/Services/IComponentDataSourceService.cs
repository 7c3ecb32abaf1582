/*
 * Classifies a component's settings as variable, fixed or editable. It reads and writes fixed text
 * together with its metadata, and returns the data source reader that matches the settings.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Models;
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface IComponentDataSourceService
    {
        bool IsVariable(IComponentSettings settings);
        bool IsFixed(IComponentSettings settings);
        TextWithMetadata GetFixedText(IComponentSettings settings);
        bool IsEditable(IComponentSettings settings);

        void SetFixed(IComponentSettings settings, bool @fixed, string text, IList<ITextMetadata> metadata);

        IComponentDataSourceReader GetReader(IComponentSettings settings);
    }
}
