namespace Ralsalor.Printing.PropertiesPane
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using Norbeza.Core.Components.Models.Ralsalor.Concrete;
    using Prism.Events;
    using Prism.Mvvm;
    using Ralsalor.Business.Events;
    using Ralsalor.Core.Events.Args;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.Models;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.ViewModels.MarkerComponents;
    using Ralsalor.Core.Views;
    using Ralsalor.Printing.Properties;
    using ComponentTextDataSource = Norbeza.Core.Components.Models.Ralsalor.Concrete.ComponentTextDataSource;
    using IComponentDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSource;

    /// <summary>
    /// Text typed in the properties pane for the focused cell: it starts as a copy of the cell's
    /// text, so the cell changes only when the data source is applied.
    /// </summary>
    public class TextCellDataTypeViewModel : BindableBase, ITextCellDataTypeViewModel
    {
        /// <summary>
        /// Size of the text in the pane's edit box.
        /// </summary>
        private const double EditFontSize = 12;

        private readonly IEventAggregator _eventAggregator;
        private ITextViewModel _previewText = new TextViewModel(string.Empty);
        private ITextViewModel _newValue;
        private bool _noReportHistory;

        public TextCellDataTypeViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public virtual string Name => Resources.StaticTextDataSourceItem;

        public virtual string DataTemplateName => "TextCellData";

        public TextWithMetadata ActualText => new TextWithMetadata(PreviewText.JoinedValue, PreviewText.Metadata);

        public ITextViewModel PreviewText
        {
            get { return _previewText; }
            private set
            {
                SetProperty(ref _previewText, value);
                RaisePropertyChanged(nameof(ModelInlineContent));
            }
        }

        public ITextViewModel NewValue
        {
            get { return _newValue; }
            set { SetProperty(ref _newValue, value); }
        }

        public bool IsValid => true;

        public bool NoReportHistory
        {
            get { return _noReportHistory; }
            set { _noReportHistory = value; }
        }

        public double FontSize => EditFontSize;

        /// <summary>
        /// The pane's text starts at the beginning of the edit box.
        /// </summary>
        public int ContentStartOffset => 0;

        public ObservableCollection<ITextBoxRunViewModel> ModelInlineContent => PreviewText.InlineContent;

        /// <summary>
        /// The text needs nothing from the navigator.
        /// </summary>
        public void Initialize(INavigatorViewModelCore navigatorViewModelCore)
        {
        }

        public virtual void UpdateFromComponent(IEditableGridComponentViewModel viewModel)
        {
            var model = viewModel.Model;
            PreviewText = new TextViewModel(model?.JoinedValue ?? string.Empty, model?.Metadata ?? new List<ITextMetadata>());
            NewValue = PreviewText;
        }

        /// <summary>
        /// The pane keeps no undo history, so the runs simply become the new text.
        /// </summary>
        public void SyncInlineData(IList<ITextBoxRunViewModel> runsToSet)
        {
            PreviewText.InlineContent = new ObservableCollection<ITextBoxRunViewModel>(runsToSet);
            RaisePropertyChanged(nameof(ModelInlineContent));
            OnTextChanged();
        }

        public void OnTextValueChanged(object sender, DocumentStructureChangedArgs e)
        {
            OnTextChanged();
        }

        public virtual IComponentDataSource ComposeDataSource()
        {
            var value = NewValue ?? PreviewText;
            return new ComponentTextDataSource { Text = value.JoinedValue, Metadata = value.Metadata };
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The edited runs become the new value, and the pane reads the data type again.
        /// </summary>
        private void OnTextChanged()
        {
            NewValue = new TextViewModel(PreviewText.JoinedValue, PreviewText.Metadata);
            RaisePropertyChanged(nameof(ActualText));
            _eventAggregator.GetEvent<ComponentDataSourceSettingsChangedEvent>()?.Publish(true);
        }
    }
}
