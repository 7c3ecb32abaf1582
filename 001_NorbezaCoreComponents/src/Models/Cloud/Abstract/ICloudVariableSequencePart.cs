/*
 * One part of a variable sequence: its VariableType, text, baseline alignment, a ReferenceId Guid
 * and a SelectedFormat string.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudVariableSequencePart
    {
        VariableType Type { get; set; }
        string Text { get; set; }
        BaselineAlignment Alignment { get; set; }
        Guid ReferenceId { get; set; }
        string SelectedFormat { get; set; }
    }
}
