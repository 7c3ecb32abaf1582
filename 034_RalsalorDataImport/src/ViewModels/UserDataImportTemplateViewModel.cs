/*
 * View model around a user data import template that adds a validity flag and an editable copy of
 * the marker template content. Every other property reads the wrapped template on each access.
 * MarkerTemplateContent is copied once at construction, so later assignments here and changes to
 * the template stay separate.
 */
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.ViewModels
{
    public class UserDataImportTemplateViewModel : IUserDataImportTemplateViewModel
    {
        private bool _isValid;
        private readonly IUserDataImportTemplate _userDataImportTemplate;
        private string _markerTemplateContent;

        /// <summary>
        /// Templates wrapped through this constructor count as valid.
        /// </summary>
        public UserDataImportTemplateViewModel(IUserDataImportTemplate template) : this(template, true)
        {
        }

        public UserDataImportTemplateViewModel(IUserDataImportTemplate template, bool isValid)
        {
            _userDataImportTemplate = template;
            IsValid = isValid;
            // Reads the template immediately, so the template passed in must not be null.
            MarkerTemplateContent = template.MarkerTemplateContent;
        }

        public bool IsValid { get => _isValid; set => _isValid = value; }

        #region IUserDataImportTemplate

        public IUserDataImportTemplate DataImportTemplate { get => _userDataImportTemplate; }

        public int Id => DataImportTemplate.Id;

        public string Name => DataImportTemplate.Name;

        public int MediaDimensionId => DataImportTemplate.MediaDimensionId;

        public string TemplateContent => DataImportTemplate.TemplateContent;

        public string MarkerTemplateContent { get => _markerTemplateContent; set => _markerTemplateContent = value; }

        public int ColumnCount => DataImportTemplate.ColumnCount;

        public bool IsColumnNamesInFirstRow => DataImportTemplate.IsColumnNamesInFirstRow;

        public int? MergeRowsNumber => DataImportTemplate.MergeRowsNumber;

        public int? FromRow => DataImportTemplate.FromRow;

        public int? ToRow => DataImportTemplate.ToRow;

        #endregion
    }
}
