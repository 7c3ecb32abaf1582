using Ralsalor.Core.Ribbon;
using Ralsalor.Core.TemplateSelectors;
using System.Windows;
using Ralsalor.Core.Constants;
using Ralsalor.Core.Helpers;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    /// <summary>Represents a Skeleton Document Configuration View Model</summary>
    public class MkServicesDocumentTemplateSelectorViewModel : Prism.Mvvm.BindableBase, INewDocumentBackstageDataTemplate, IDataTemplateNameProvider
    {
        private int _cols;
        private int _rows;
        private int _backRows;
        private int _backColumns;
        private bool _duplicateFrontSide;
        private readonly bool _doubleSide;

        /// <summary>Initializes a new instance of the <see cref="MkServicesDocumentTemplateSelectorViewModel" /> class.</summary>
        /// <param name="doubleSide"></param>
        public MkServicesDocumentTemplateSelectorViewModel(bool doubleSide)
        {
            // Fixed at construction; whether the document has a back side cannot change
            // afterwards.
            _doubleSide = doubleSide;
            // Front and back grids both start at one row and one column, so a new document never
            // begins with an empty grid. Values set later are not range-checked here.
            Cols = 1;
            Rows = 1;
            BackRows = 1;
            BackColumns = 1;
        }

        /// <summary>Gets the Data Template name to use.</summary>
        /// <value>The Data Template name to use.</value>
        public string DataTemplateName => TemplateSelectorNames.MkServicesDocumentTemplate;

        /// <summary>Gets a value indicating whether this <see cref="MkServicesDocumentTemplateSelectorViewModel"/> has back side.</summary>
        /// <value><c>true</c> if this instance has back side; otherwise, <c>false</c>.</value>
        public bool DoubleSide => _doubleSide;

        /// <summary>Gets or sets the columns count.</summary>
        /// <value>The columns count.</value>
        public int Cols
        {
            get => _cols;
            // SetProperty raises PropertyChanged only when the value actually changes, so bindings
            // are not notified when the same count is assigned again.
            set => SetProperty(ref _cols, value, nameof(Cols));
        }

        /// <summary>Gets or sets the rows count.</summary>
        /// <value>The rows count.</value>
        public int Rows
        {
            get => _rows;
            set => SetProperty(ref _rows, value, nameof(Rows));
        }
        /// <summary>Gets or sets the BackRows.</summary>
        /// <value>The BackRows.</value>
        public int BackRows
        {
            // The back grid size is stored even when DoubleSide is false; ignoring it for
            // single-sided documents is up to whoever reads it.
            set => SetProperty(ref _backRows, value, nameof(BackRows));
            get => _backRows;
        }

        /// <summary>Gets or sets the BackColumns.</summary>
        /// <value>The BackColumns.</value>
        public int BackColumns
        {
            set => SetProperty(ref _backColumns, value, nameof(BackColumns));
            get => _backColumns;
        }

        /// <summary>Gets or sets a value inticating whether the front side will be copied to the back side</summary>
        /// <value><c>true</c> Front size markers will be copied to the back when print; otherwise, <c>false</c></value>
        public bool DuplicateFrontSide
        {
            get => _duplicateFrontSide;
            // Stored independently of the back grid size; this class does not reconcile the flag
            // with BackRows or BackColumns.
            set => SetProperty(ref _duplicateFrontSide, value, nameof(DuplicateFrontSide));
        }
    }
}
