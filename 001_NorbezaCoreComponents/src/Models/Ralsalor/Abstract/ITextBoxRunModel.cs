/*
 * A Ralsalor text run with settable text and a read-only baseline alignment, mirroring
 * ICloudTextBoxRunModel.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface ITextBoxRunModel
    {
        string TextValue { get; set; }
        BaselineAlignment BaselineAlignment { get; }
    }
}
