/*
 * Manages user import templates for each media dimension: loading one through a modal picker,
 * saving the current step as a template, listing templates with repaired marker content, and
 * deleting by id. Loading creates the picker view and its view model through the dialog facade,
 * initializes and connects them, then shows them through the interaction view model. Saving
 * refreshes the step's context, builds a template with the factory and, when a template with the
 * same name already exists for that media dimension, asks for confirmation before overwriting the
 * existing one in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Views;
using Ralsalor.DataImport.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.DataImport.ViewModels.Steps;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public class UserDataImportTemplateService : IUserDataImportTemplateService
    {
        private readonly IUserDataImportTemplateRepository _userDataImportTemplateRepository;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IUserDataImportDialogFacade _dataImportDialogFacade;
        private readonly IUserDataImportTemplateFactory _userDataImportTemplateFactory;
        private readonly IUserDataImportTemplateRepairService _userDataImportTemplateRepairService;

        [CLSCompliant(false)]
        public UserDataImportTemplateService(
            IUserDataImportTemplateRepository userDataImportTemplateRepository,
            IInteractionViewModel interactionViewModel,
            IUserDataImportDialogFacade dataImportDialogFacade,
            IUserDataImportTemplateFactory userDataImportTemplateFactory,
            IUserDataImportTemplateRepairService dataImportTemplateRepairService)
        {
            _userDataImportTemplateRepository = userDataImportTemplateRepository;
            _interactionViewModel = interactionViewModel;
            _dataImportDialogFacade = dataImportDialogFacade;
            _userDataImportTemplateFactory = userDataImportTemplateFactory;
            _userDataImportTemplateRepairService = dataImportTemplateRepairService;
        }

        /// <summary>
        /// Returns null when the dialog is not confirmed. Otherwise it returns whatever template
        /// the picker view model holds as selected.
        /// </summary>
        public IUserDataImportTemplateViewModel OpenLoadDialog(IDataImportStepViewModel dataImportStepViewModel, INavigatorViewModelCore navigatorViewModel)
        {
            var pickerView = _dataImportDialogFacade.CreateUserDataImportTemplateView();
            var templatePickerViewModel = _dataImportDialogFacade.CreateUserDataImportTemplateViewModel();
            // The view model is initialized with the step and the navigator before it is attached
            // to the view and shown.
            templatePickerViewModel.Initialize(dataImportStepViewModel, navigatorViewModel);
            pickerView.ViewModel = templatePickerViewModel;

            var notification = new OpenModalDialogNotification(pickerView)
            {
                Title = Properties.Resources.UserTemplatePickerTitle,
                WindowStartupLocation = WindowStartupLocation.Manual,
                TopOffset = 24,
            };

            // The callback sets this flag, and the flag is read after ShowModalDialog returns, so
            // the result is meaningful only if the callback has run by that point.
            var confirmed = false;
            _interactionViewModel.ShowModalDialog(notification, e =>
            {
                if (!e.Confirmed)
                {
                    return;
                }

                confirmed = true;
            });

            if (!confirmed)
            {
                return null;
            }

            return templatePickerViewModel.SelectedTemplate;
        }

        /// <summary>
        /// When the name clashes and the user declines, nothing is saved and the method returns
        /// normally, so the caller cannot tell a declined overwrite from a completed save.
        /// </summary>
        public void Save(IDataImportStepViewModel dataImportStepViewModel, string name)
        {
            // This must run before the factory call so that the serialized context and the
            // connection values copied into the template reflect the step's current state.
            dataImportStepViewModel.UpdateContext();

            var template = _userDataImportTemplateFactory.CreateFor(dataImportStepViewModel, name);

            // Names are compared with string equality, which is case-sensitive and ordinal, and
            // only within the new template's media dimension. SingleOrDefault throws if two stored
            // templates there share the name.
            var alreadyExistedTemplate = _userDataImportTemplateRepository
                .GetForMediaDimensionId(template.MediaDimensionId)
                .SingleOrDefault(e => e.Name == template.Name);

            if (alreadyExistedTemplate == null)
            {
                _userDataImportTemplateRepository.Save(template);
                return;
            }

            // A Yes/No warning is shown, and its text is formatted with the existing template's
            // name.
            var confirmation = new CancelableConfirmation
            {
                Buttons = MessageBoxButton.YesNo,
                Icon = MessageBoxImage.Exclamation,
                Title = Properties.Resources.SaveTemplateConfirmationTitle,
                Content = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.SaveTemplateConfirmationContent, alreadyExistedTemplate.Name)
            };

            _interactionViewModel.ShowConfirmationDialog(confirmation, e =>
            {
                if (!e.Confirmed)
                {
                    return;
                }

                // Fields are copied onto the stored entity, so the repository saves that existing
                // record instead of the new one. Name and MediaDimensionId already match and are
                // left as they are.
                alreadyExistedTemplate.ColumnCount = template.ColumnCount;
                alreadyExistedTemplate.FromRow = template.FromRow;
                alreadyExistedTemplate.ToRow = template.ToRow;
                alreadyExistedTemplate.MergeRowsNumber = template.MergeRowsNumber;
                alreadyExistedTemplate.IsColumnNamesInFirstRow = template.IsColumnNamesInFirstRow;
                alreadyExistedTemplate.MarkerTemplateContent = template.MarkerTemplateContent;
                alreadyExistedTemplate.TemplateContent = template.TemplateContent;

                _userDataImportTemplateRepository.Save(alreadyExistedTemplate);
            });
        }

        /// <summary>
        /// Each stored template is repaired on its own. An empty repository result gives an empty
        /// list, and templates whose repair yields null are still listed but marked invalid.
        /// </summary>
        public IList<IUserDataImportTemplateViewModel> GetForMediaDimensionId(int mediaDimensionId)
        {
            var userTemplates = new List<IUserDataImportTemplateViewModel>();
            foreach (var template in _userDataImportTemplateRepository.GetForMediaDimensionId(mediaDimensionId))
            {
                var markerTemplateContent = _userDataImportTemplateRepairService.Repair(template.MarkerTemplateContent);
                // A non-null result from Repair marks the template valid, and that result replaces the
                // stored marker content on the view model only. The repository is not written
                // here.
                var isValid = markerTemplateContent != null;

                var userTemplate = new UserDataImportTemplateViewModel(template, isValid);
                if (isValid)
                {
                    userTemplate.MarkerTemplateContent = markerTemplateContent;
                }

                userTemplates.Add(userTemplate);
            }

            return userTemplates;
        }

        /// <summary>
        /// The repository's Delete takes an entity, not an id, so the entity is fetched first and
        /// then passed in.
        /// </summary>
        public void Delete(int id)
        {
            var dataImportTemplate = _userDataImportTemplateRepository.GetById(id);
            _userDataImportTemplateRepository.Delete(dataImportTemplate);
        }
    }
}
