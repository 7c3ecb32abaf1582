/*
 * Settable data holder for one variable sequence part. CloudSequencePartJsonConverter creates it
 * and fills these properties from JSON through Populate.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Cloud.Abstract;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudVariableSequencePart : ICloudVariableSequencePart
    {
        public VariableType Type { get; set; }
        public string Text { get; set; }
        public BaselineAlignment Alignment { get; set; }
        public System.Guid ReferenceId { get; set; }
        public string SelectedFormat { get; set; }
    }
}
