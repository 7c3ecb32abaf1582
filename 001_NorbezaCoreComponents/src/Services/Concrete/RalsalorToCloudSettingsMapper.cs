/*
 * Converts Ralsalor component settings back into cloud settings, mirroring
 * CloudToRalsalorSettingsMapper. The constructor fills two tables once, keyed by Ralsalor types.
 * Map passes the settings and the settings table to the inherited GetMapped with the
 * Ralsalor-to-cloud direction. The generic MapSettings copies compatible properties, then sets the
 * barcode color flag, converts the nested data source through the data source table, and converts
 * cell borders. Image bytes, stored compressed on the Ralsalor side, are inflated back to raw
 * bytes.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Core.Components.Services.Abstract;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Norbeza.Core.Components.Services.Concrete
{
    /// <summary>
    /// Реализует логику мэппинга свойств компонентов. 
    /// </summary>
    public sealed class RalsalorToCloudSettingsMapper : SettingsMappingSupport, IRalsalorToCloudSettingsMapper
    {
        /// <summary>
        /// Осуществляет мэппинг свойств компонентов с Ralsalor на Cloud.
        /// </summary>
        private readonly IDictionary<Type, Func<IComponentSettings, ICloudComponentSettings>>
            _settingsMappings;

        /// <summary>
        /// Осуществляет мэппинг источников данных с Ralsalor на Cloud.
        /// </summary>
        private readonly IDictionary<Type, Func<IComponentDataSource, ICloudComponentDataSource>>
            _dataSourceMappings;

        /// <summary>
        /// Создаёт экземпляр <see cref="RalsalorToCloudSettingsMapper"/>.
        /// </summary>
        public RalsalorToCloudSettingsMapper()
        {
            // This table mirrors the cloud-to-Ralsalor table key for key with source and target
            // swapped. Image settings again get a dedicated converter so their bytes can be
            // decompressed.
            _settingsMappings = new Dictionary<Type, Func<IComponentSettings, ICloudComponentSettings>>
            {
                { typeof(DoubleSideFrameSettings), MapSettings<DoubleSideFrameSettings, CloudDoubleSideFrameSettings> },
                { typeof(FrameSettings), MapSettings<FrameSettings, CloudFrameSettings> },
                { typeof(TextBoxSettings), MapSettings<TextBoxSettings, CloudTextBoxSettings> },
                { typeof(ImageSettings), MapImage },
                { typeof(DisabledSettings), MapSettings<DisabledSettings, CloudDisabledSettings> },
                { typeof(Barcode1DSettings), MapSettings<Barcode1DSettings, CloudBarcode1DSettings> },
                { typeof(DataMatrixSettings), MapSettings<DataMatrixSettings, CloudDataMatrixSettings> },
                { typeof(Pdf417Settings), MapSettings<Pdf417Settings, CloudPdf417Settings> },
                { typeof(QrCodeSettings), MapSettings<QrCodeSettings, CloudQrCodeSettings> },
                { typeof(HoleSettings), MapSettings<HoleSettings, CloudHoleSettings> },
                { typeof(IndentHoleSettings), MapSettings<IndentHoleSettings, CloudIndentHoleSettings> }
            };

            // The two supported data source kinds are text and variable sequence; MapDataSource
            // passes this table to GetMapped.
            _dataSourceMappings = new Dictionary<Type, Func<IComponentDataSource, ICloudComponentDataSource>>
            {
                { typeof(ComponentTextDataSource), MapTextDataSource },
                { typeof(ComponentVariableDataSource), MapVariableDataSource }
            };
        }

        /// <inheritdoc cref="T"/>
        private CloudComponentTextDataSource MapTextDataSource(object value)
        {
            // The cast fails with InvalidCastException if a table entry is paired with the wrong
            // converter.
            var source = (ComponentTextDataSource)value;

            var target = CopyCompatibleProperties<ComponentTextDataSource, CloudComponentTextDataSource>(source);

            // Clearing first means the cloud list holds exactly one CloudTextMetadata per source
            // entry, in order, no matter what the property copy put there.
            target.Metadata.Clear();

            foreach(var sourceMetadata in source.Metadata)
            {
                target.Metadata.Add(MapTextMetadata(sourceMetadata));
            }

            return target;
        }

        /// <inheritdoc cref="T"/>
        public ICloudComponentSettings Map(IComponentSettings settings)
        {
            // GetMapped receives the settings table and the Ralsalor-to-cloud direction and
            // chooses the converter.
            return GetMapped<ICloudComponentSettings, IComponentSettings>(settings, _settingsMappings,
                MappingDirection.RalsalorToCloud);
        }

        /// <inheritdoc cref="T"/>
        private ICloudComponentSettings MapImage(object value)
        {
            var source = (ImageSettings)value;

            // After the ordinary copy, ImageData is overwritten with the inflated bytes. A null
            // ImageData makes the MemoryStream constructor in Decompress throw
            // ArgumentNullException.
            var target = MapSettings<ImageSettings, CloudImageSettings>(source);
            target.ImageData = Decompress(source.ImageData);

            return target;
        }

        /// <inheritdoc cref="T"/>
        private TCloudSettings MapSettings<TRalsalorSettings, TCloudSettings>(object value)
            where TCloudSettings : new()
        {
            // Same pipeline as the other direction: cast, compatible-property copy, then the
            // barcode flag, data source and cell features handled by hand. Here both the data
            // source and the grid checks test the source type rather than the target.
            var source = (TRalsalorSettings)value;

            var target = CopyCompatibleProperties<TRalsalorSettings, TCloudSettings>(source);

            if (source is IBarcodeSettings sourceBarcodeSettings &&
                target is ICloudBarcodeSettings targetBarcodeSettings)
            {
                // The Ralsalor flag is nullable; GetValueOrDefault turns a missing value into the
                // type's default before it reaches the non-nullable cloud flag.
                targetBarcodeSettings.InvertColors = sourceBarcodeSettings.InvertColors.GetValueOrDefault();
            }

            if (source is IEditableGridComponentSettings)
            {
                var dataSource = GetDataSource(source);

                if (dataSource != null)
                {
                    // The data source is converted through the data source table rather than taken
                    // over from the property copy.
                    SetDataSource(target, MapDataSource(dataSource));
                }
            }

            // Non-grid settings return here with no cell feature handling.
            if (!(source is IGridComponentSettings))
                return target;

            var features = GetCellFeatures(source);

            // When the source has no cell features, the target keeps whatever the property copy
            // set.
            if (features != null)
            {
                SetCellFeatures(target, MapCellFeatures(features));
            }

            return target;
        }
        
        /// <inheritdoc cref="T"/>
        private static CloudTextMetadata MapTextMetadata(object value)
        {
            var source = (ITextMetadata)value;

            // Text metadata is flat, so copying compatible properties fully converts it.
            return CopyCompatibleProperties<ITextMetadata, CloudTextMetadata>(source);
        }

        /// <inheritdoc cref="T"/>
        private ICloudComponentDataSource MapDataSource(IComponentDataSource source)
        {
            return GetMapped<ICloudComponentDataSource, IComponentDataSource>(source, _dataSourceMappings,
                MappingDirection.RalsalorToCloud);
        }

        /// <inheritdoc cref="T"/>
        private ICloudComponentDataSource MapVariableDataSource(object value)
        {
            var source = (ComponentVariableDataSource)value;
            var target = CopyCompatibleProperties<ComponentVariableDataSource, CloudComponentVariableDataSource>(source);

            // The sequence is emptied and refilled so it contains only the parts converted in the
            // loop, in source order.
            target.Sequence.Clear();

            foreach (var part in source.Sequence)
            {
                var targetPart = CopyCompatibleProperties<IVariableSequencePart, CloudVariableSequencePart>(part);

                // The part kind is named PartType on the Ralsalor side and Type on the cloud side,
                // so it is assigned after the copy.
                targetPart.Type = part.PartType;

                target.Sequence.Add(targetPart);
            }

            return target;
        }

        /// <inheritdoc cref="T"/>
        private CloudCellFeatures MapCellFeatures(ICellFeatures source)
        {
            // Creates a new CloudCellFeatures with each side converted on its own by MapCellSide.
            return new CloudCellFeatures
            {
                Top = MapCellSide(source.Top),
                Left = MapCellSide(source.Left),
                Right = MapCellSide(source.Right),
                Bottom = MapCellSide(source.Bottom)
            };
        }

        /// <inheritdoc cref="T"/>
        private static CloudCellSideFeatures MapCellSide(ICellSideFeatures source)
        {
            return CopyCompatibleProperties<ICellSideFeatures, CloudCellSideFeatures>(source);
        }

        /// <inheritdoc cref="T"/>
        private static IComponentDataSource GetDataSource<T>(T source)
        {
            return GetProperty<IComponentDataSource>(source);
        }
        
        /// <inheritdoc cref="T"/>
        private static ICellFeatures GetCellFeatures<T>(T source)
        {
            return GetProperty<ICellFeatures>(source);
        }

        /// <inheritdoc cref="T"/>
        private static void SetDataSource<T>(T target, ICloudComponentDataSource value)
        {
            SetProperty(target, value);
        }

        /// <inheritdoc cref="T"/>
        private static void SetCellFeatures<T>(T target, ICloudCellFeatures value)
        {
            SetProperty(target, value);
        }
        
        /// <inheritdoc cref="T"/>
        private static byte[] Decompress(byte[] data)
        {
            // The input is read as a headerless deflate stream, the counterpart of Compress in the
            // other mapper. Data that is not valid deflate makes CopyTo throw
            // InvalidDataException.
            using (var inputStream = new MemoryStream(data))
            using(var outputStream = new MemoryStream())
            {
                using (var decompressionStream = new DeflateStream(inputStream, CompressionMode.Decompress))
                {
                    decompressionStream.CopyTo(outputStream);

                    // ToArray is called after CopyTo has drained the whole compressed input, so
                    // the array holds the complete inflated bytes.
                    return outputStream.ToArray();
                }
            }
        }
    }
}
