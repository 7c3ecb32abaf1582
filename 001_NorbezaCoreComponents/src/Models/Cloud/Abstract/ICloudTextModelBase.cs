/*
 * Cloud text model: a Guid Id, a read-only JoinedValue string, read-only metadata, and
 * GetInlineContent, which returns the runs as ICloudTextBoxRunModel.
 */
using System;
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudTextModelBase
    {
        Guid Id { get; set; }
        string JoinedValue { get; }

        IList<ICloudTextMetadata> Metadata { get; }
        IList<ICloudTextBoxRunModel> GetInlineContent();
    }

    /// <summary>
    /// Adds a settable InlineContent whose list and item types are fixed by the implementer, with
    /// items constrained to the run interface.
    /// </summary>
    public interface ICloudTextModelBase<TList, TItem> : ICloudTextModelBase
         where TList : IList<TItem>
         where TItem : ICloudTextBoxRunModel
    {
        TList InlineContent { get; set; }
    }
}
