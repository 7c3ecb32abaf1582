using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Business.Command
{
    /// <summary>
    /// Undoable switch of a component's fixed text. Fixing keeps the component's current text and
    /// metadata in its text data source; unfixing drops them. Undo writes back the fixed flag, text
    /// and metadata the data source had before.
    /// </summary>
    public class SetFixedTextCommand : ISetFixedTextCommand
    {
        private readonly IComponentDataSourceService _componentDataSourceService;
        private IEditableGridComponentViewModel _componentViewModel;
        private bool _fixed;
        private bool _previousFixed;
        private TextWithMetadata _previousText;

        public SetFixedTextCommand(IComponentDataSourceService componentDataSourceService)
        {
            _componentDataSourceService = componentDataSourceService;
        }

        public void SetParameters(IEditableGridComponentViewModel componentViewModel, bool @fixed)
        {
            _componentViewModel = componentViewModel;
            _fixed = @fixed;
        }

        public void Execute()
        {
            var settings = _componentViewModel.Settings;
            _previousFixed = _componentDataSourceService.IsFixed(settings);
            _previousText = _componentDataSourceService.GetFixedText(settings);
            var model = _componentViewModel.Model;
            _componentDataSourceService.SetFixed(settings, _fixed, model?.JoinedValue, model?.Metadata);
            Apply(_fixed);
        }

        public void Undo()
        {
            _componentDataSourceService.SetFixed(_componentViewModel.Settings, _previousFixed, _previousText.Text, _previousText.Metadata);
            Apply(_previousFixed);
        }

        private void Apply(bool @fixed)
        {
            _componentViewModel.IsFixed = @fixed;
            _componentViewModel.Refresh(true);
        }
    }
}
