using System.Collections.Generic;
using System.Linq;
using Ralsalor.DataImport.Service;

namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// Sign-editor file source. A new file lists its groups and selects the first one. It is
    /// imported in a single step, and the connector supplies the settings; rows cannot be ranged
    /// or merged.
    /// </summary>
    public class WinsignConnectionViewModel : ConnectionViewModelBase, IWinsignConnectionViewModel
    {
        private readonly IWinsignService _winsignService;
        private int _printerId;
        private string _fileName;
        private string _groupName;
        private IList<string> _groupNames;

        public WinsignConnectionViewModel(IWinsignService winsignService)
        {
            _winsignService = winsignService;
        }

        public override string DataTemplateName => "WinsignConnectionTemplate";

        /// <summary>
        /// Valid once the file could be read and holds at least one group.
        /// </summary>
        public override bool IsValid => GroupNames != null && GroupNames.Count > 0;

        public override bool IsSingleStepView => true;

        public override bool IsFilterRangeVisible => false;

        public int PrinterId
        {
            get => _printerId;
            set => SetProperty(ref _printerId, value);
        }

        public string FileName
        {
            get => _fileName;
            set
            {
                if (value == _fileName)
                {
                    return;
                }

                _fileName = value;
                GroupNames = _winsignService.GetGroupNamesFor(value);
                RaisePropertyChanged();
                GroupName = GroupNames?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Null when the file could not be opened or queried.
        /// </summary>
        public IList<string> GroupNames
        {
            get => _groupNames;
            private set => SetProperty(ref _groupNames, value);
        }

        public string GroupName
        {
            get => _groupName;
            set => SetProperty(ref _groupName, value);
        }
    }
}
