using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    /// <summary>
    /// Text model whose content is a plain list of runs.
    /// </summary>
    public interface ITextModel : ITextModelBase<List<ITextBoxRunModel>, ITextBoxRunModel>
    {
    }
}
