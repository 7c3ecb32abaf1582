/*
 * One run of text, with settable text and a read-only baseline alignment.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudTextBoxRunModel
    {
        string TextValue { get; set; }
        BaselineAlignment BaselineAlignment { get; }
    }
}
