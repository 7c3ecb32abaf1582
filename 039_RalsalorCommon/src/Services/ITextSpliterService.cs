/*
 * Declares splitting of a string into symbol strings, a text model into lines of runs, and a list
 * of runs into text parts.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Collections.Generic;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface ITextSpliterService
    {
        IList<string> SplitToSymbolsTextStrings(string text);
        IList<IList<ITextBoxRunModel>> SplitToLines(ITextModelBase textModel);
        IList<ITextPart> SplitToTextParts(IList<ITextBoxRunModel> textBoxRuns);
    }
}
