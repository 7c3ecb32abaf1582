/*
 * One part of a variable sequence: its type, text, referenced id, selected format and baseline
 * alignment, which defaults to Baseline.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class VariableSequencePart : IVariableSequencePart
    {
        public VariableType PartType { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Skipped by Newtonsoft, so it is never serialized and stays null after deserialization
        /// until something assigns it.
        /// </summary>
        [JsonIgnore]
        public ITextModel TextModel { get; set; }
        public Guid ReferenceId { get; set; }
        public string SelectedFormat { get; set; }
        public BaselineAlignment Alignment { get; set; } = BaselineAlignment.Baseline;

        /// <summary>
        /// Builds a new part from the serialized fields only; TextModel is not copied, so the
        /// copy's TextModel is null.
        /// </summary>
        public IVariableSequencePart Copy()
        {
            return new VariableSequencePart
            {
                PartType = PartType,
                SelectedFormat = SelectedFormat,
                Text = Text,
                ReferenceId = ReferenceId,
                Alignment = Alignment
            };
        }
    }
}
