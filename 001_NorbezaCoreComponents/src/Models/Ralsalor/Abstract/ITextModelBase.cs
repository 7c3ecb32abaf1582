/*
 * Defines a text model by id, joined text, span metadata and inline runs; the generic form exposes
 * the runs as a typed, settable list.
 */
namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    using System;
    using System.Collections.Generic;

    public interface ITextModelBase
    {
        Guid Id { get; set; }

        string JoinedValue { get; }

        IList<ITextMetadata> Metadata { get; }

        IList<ITextBoxRunModel> GetInlineContent();
    }

    public interface ITextModelBase<TList, TItem> : ITextModelBase
        where TList : IList<TItem>
        where TItem : ITextBoxRunModel
    {
        TList InlineContent { get; set; }
    }
}
