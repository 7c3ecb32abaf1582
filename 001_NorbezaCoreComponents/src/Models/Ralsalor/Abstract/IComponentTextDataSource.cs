/*
 * Ralsalor text data source: its text, a fixed flag and a settable list of ITextMetadata entries.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
   
    public interface IComponentTextDataSource : IComponentDataSource
    {
        bool IsFixed { get; set; }
        string Text { get; set; }
        IList<ITextMetadata> Metadata { get; set; }
    }
}
