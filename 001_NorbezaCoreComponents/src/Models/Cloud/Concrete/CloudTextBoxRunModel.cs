/*
 * One run of text together with its baseline alignment.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudTextBoxRunModel:Abstract.ICloudTextBoxRunModel
    {
        public string TextValue { get; set; }
        public BaselineAlignment BaselineAlignment { get; set; }
    }
}
