using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.Common;
using ZXing.Datamatrix;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Plain Data Matrix with both row and column versions set, the complement of the auto
    /// builder.
    /// </summary>
    public class DataMatrixSpecificEncodingOptionsBuilder : IEncodingOptionsBuilder
    {
        public bool IsSupported(IComponentSettings settings)
        {
            return settings is IDataMatrixSettings dataMatrixSettings &&
                   dataMatrixSettings.CodeType == BarcodeType.DataMatrix &&
                   dataMatrixSettings.VersionColumn != 0 && dataMatrixSettings.VersionRow != 0;
        }

        public EncodingOptions BuildFor(IComponentSettings settings)
        {
            var dmSettings = (IDataMatrixSettings)settings;
            var rows = dmSettings.VersionRow;
            var columns = dmSettings.VersionColumn;

            return new DatamatrixEncodingOptions
            {
                Height = rows * dmSettings.DotSize,
                Width = columns * dmSettings.DotSize,
                // The symbol is fixed to the chosen size; ZXing.Net 0.16.11 fails on compact
                // encoding once a size is given.
                MaxSize = new ZXing.Dimension(columns, rows),
                MinSize = new ZXing.Dimension(columns, rows),
                Margin = 0
            };
        }
    }
}
