/*
 * Exposes commands that add a symbol character or a sequence request, plus an advanced sequence
 * command.
 */
using Ralsalor.Core;
using Prism.Commands;

namespace Ralsalor.Business.Service
{
    public interface IMarkerPartService
    {
        StructDelegateCommand<char> AddSymbol { get; }
        DelegateCommand<ISequenceRequest> AddSequence { get; }
        DelegateCommand AdvancedSequenceCommand { get; }
    }
}
