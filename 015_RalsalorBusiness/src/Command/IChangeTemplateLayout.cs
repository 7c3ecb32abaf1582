/*
 * A command that can be executed and undone; its navigator view model and component settings
 * arrive through SetParameters.
 */
namespace Ralsalor.Business.Command {
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using Ralsalor.Core.Views;
    using System.Collections.Generic;

    public interface IChangeTemplateLayout:ITrackableCommand
    {

        void SetParameters
        ( INavigatorViewModelCore navigatorViewModel,
            IList<IComponentSettings> targetSettings);


    }
}
