/*
 * Exposes view commands: one changes the scale and takes a NullableInt, the other changes the
 * culture and takes a string.
 */
using Prism.Commands;
using Ralsalor.Core.CommandParameters;

namespace Ralsalor.Core.Services
{
    public interface IViewCommandsService
    {
        DelegateCommand<NullableInt> ChangeScaleCommand { get; }

        DelegateCommand<string> ChangeCultureCommand { get; }
    }
}
