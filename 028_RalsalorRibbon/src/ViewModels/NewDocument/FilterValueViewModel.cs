using Prism.Mvvm;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    /// <summary>
    /// Excel'den belge oluşturma işleminin dosya seçme adımı
    /// için DataGrid'deki Fıltreleme toolTip'inde listelenen ViewModel'dır.
    /// </summary>
    public class FilterValueViewModel : BindableBase
    {
        private bool isSelected;
        private readonly string value;

        /// <summary>
        /// Value is fixed at construction; only the check state changes, and it raises change
        /// notification so the filter list updates.
        /// </summary>
        public FilterValueViewModel(string value)
        {
            this.value = value;
        }

        public string Value => value;

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }
    }
}
