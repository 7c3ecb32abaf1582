/*
 * Tree node for one device, holding marking document nodes; it is built from an IDevice and is
 * enabled only when its id is among the supported printer codes.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Ralsalor.Business.ViewModel;
using Ralsalor.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.ProjectExplorerPane.Properties;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    /// <summary>
    /// Device node view model
    /// </summary>
    public class DeviceNodeViewModel : TreeNodeBase, ITreeNode<IMarkingDocumentNodeViewModel>
    {
        private string _name;
        private int _id;
        private ObservableCollection<IMarkingDocumentNodeViewModel> _children;

        public DeviceNodeViewModel(IDevice device)
        {
            Id = device.Id;
            Name = device.Code;
            // An unsupported device still gets a node, but its code is shown through the
            // unsupported-printer format.
            IsEnabled = PrintersCodes.SupportedPrinters().Contains(Id);
            if (!IsEnabled)
                Name = string.Format(CultureInfo.CurrentUICulture, Resources.UnsupportedPrinterNameFormat, Name);
            // Starts empty; nothing in this class adds document nodes.
            Children = new ObservableCollection<IMarkingDocumentNodeViewModel>();
        }

        /// <summary>
        /// Device short name
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Raises no PropertyChanged, so a name set after construction does not refresh bound
            // views.
            set { _name = value; }
        }

        /// <summary>
        /// Device identifier
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// List of markers
        /// </summary>
        public ObservableCollection<IMarkingDocumentNodeViewModel> Children
        {
            get { return _children; }
            set { _children = value; }
        }

        /// <summary>
        /// A device node has nothing to save, and since CanEdit is false the edit command never
        /// puts it into editing.
        /// </summary>
        public override object ObjectForSave()
        {
            return null;
        }

        protected override bool CanEdit => false;
    }
}
