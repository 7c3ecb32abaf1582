/*
 * Describes one part of a variable sequence, holding its type, text or text model, alignment,
 * referenced id and chosen format, with copying.
 */
namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    using Norbeza.Core.Components.Enums;
    using System;

    public interface IVariableSequencePart
    {
        VariableType PartType { get; set; }

        string Text { get; set; }

        ITextModel TextModel { get; set; }

        BaselineAlignment Alignment { get; set; }

        Guid ReferenceId { get; set; }
        string SelectedFormat { get; set; }

        IVariableSequencePart Copy();
    }
}
