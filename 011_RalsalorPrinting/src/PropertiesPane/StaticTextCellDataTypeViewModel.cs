/*
 * Extends the properties pane's text editing with an IsFixed flag. The flag is read from the
 * component together with its text in UpdateFromComponent and written into the composed text data
 * source, so it travels with the text when the data source is applied.
 */
namespace Ralsalor.Printing.PropertiesPane
{
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using Prism.Events;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.ViewModels.MarkerComponents;
    using IComponentDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSource;
    using IComponentTextDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentTextDataSource;

    /// <summary>
    /// Static text that can also be marked fixed, so the cell keeps it when data is imported.
    /// </summary>
    public class StaticTextCellDataTypeViewModel : TextCellDataTypeViewModel, IStaticTextCellDataTypeViewModel
    {
        private bool _isFixed;

        public StaticTextCellDataTypeViewModel(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        public override string DataTemplateName => "StaticTextCellData";

        public bool IsFixed
        {
            get { return _isFixed; }
            // SetProperty raises the change notification only when the value really changes.
            set { SetProperty(ref _isFixed, value); }
        }

        public override void UpdateFromComponent(IEditableGridComponentViewModel viewModel)
        {
            base.UpdateFromComponent(viewModel);
            // Read after the base call, which has already copied the component's text into the
            // pane.
            IsFixed = viewModel.IsFixed;
        }

        public override IComponentDataSource ComposeDataSource()
        {
            // The cast holds because the base method always builds a ComponentTextDataSource.
            var dataSource = (IComponentTextDataSource)base.ComposeDataSource();
            dataSource.IsFixed = IsFixed;
            return dataSource;
        }
    }
}
