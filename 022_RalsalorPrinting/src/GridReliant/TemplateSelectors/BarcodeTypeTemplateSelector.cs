/*
 * Chooses the WPF DataTemplate for a barcode editor view model from the item's runtime type. Each
 * template property's setter stores the template and also registers it in one shared
 * type-to-template dictionary, so the lookup table fills up as XAML assigns the properties.
 * SelectTemplate then only reads that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.TemplateSelectors
{
    public class BarcodeTypeTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Keyed by view model type. Dictionary.Add throws ArgumentException on a repeated key, so
        /// assigning the same template property twice on one selector instance throws instead of
        /// replacing the mapping.
        /// </summary>
        private readonly Dictionary<Type, DataTemplate> _dataTemplateToTypeMappings = new Dictionary<Type, DataTemplate>();
        private DataTemplate barCodes1D;
        private DataTemplate barCodes1DImage;
        private DataTemplate barcodePdf;
        private DataTemplate barcodeQr;
        private DataTemplate barcodeDataMatrix;

        public DataTemplate Barcodes1D
        {
            get { return this.barCodes1D; }
            set
            {
                this.barCodes1D = value;
                this._dataTemplateToTypeMappings.Add(typeof (Barcode1DEditorViewModel), Barcodes1D);
            }
        }

        public DataTemplate Barcodes1DImage
        {
            get { return this.barCodes1DImage; }
            set
            {
                this.barCodes1DImage = value;
                this._dataTemplateToTypeMappings.Add(typeof(Barcode1DImageEditorViewModel), Barcodes1DImage);
            }
        }

        public DataTemplate BarcodePdf
        {
            get { return this.barcodePdf; }
            set
            {
                this.barcodePdf = value;
                this._dataTemplateToTypeMappings.Add(typeof(BarcodePdf417EditorViewModel), BarcodePdf);
            }
        }

        public DataTemplate BarcodeQr
        {
            get { return this.barcodeQr; }
            set
            {
                this.barcodeQr = value;
                this._dataTemplateToTypeMappings.Add(typeof(BarcodeQrEditorViewModel), BarcodeQr);
            }
        }

        public DataTemplate BarcodeDataMatrix
        {
            get { return this.barcodeDataMatrix; }
            set
            {
                this.barcodeDataMatrix = value;
                this._dataTemplateToTypeMappings.Add(typeof(BarcodeDataMatrixEditorViewModel), BarcodeDataMatrix);
            }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
                return null;
            DataTemplate template = null;
            var itemType = item.GetType();
            // A closed generic such as X<int> is reduced to its open definition X<> before the
            // lookup, so only a key registered as the open type would match it.
            if (itemType.IsGenericType)
                itemType = itemType.GetGenericTypeDefinition();
            // Types with no registered template yield null.
            if (_dataTemplateToTypeMappings.ContainsKey(itemType))
                template = _dataTemplateToTypeMappings[itemType];
            return template;
        }
    }
}
