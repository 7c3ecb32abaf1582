/*
 * Data Matrix barcode settings that add dot size and a row and column version to the shared
 * barcode fields. Clone keeps the Id and copies through CopySettingsTo, which runs the base
 * barcode copy before these three fields.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class DataMatrixSettings : BarcodeSettings, IDataMatrixSettings
    {
        public override object Clone()
        {
            var res = new DataMatrixSettings { Id = Id };
            CopySettingsTo(res);
            return res;
        }

        public void CopySettingsTo(IDataMatrixSettings target)
        {
            base.CopySettingsTo(target);
            target.DotSize = DotSize;
            target.VersionRow = VersionRow;
            target.VersionColumn = VersionColumn;
        }

        public int DotSize { get; set; }

        public int VersionRow { get; set; }

        public int VersionColumn { get; set; }
    }
}
