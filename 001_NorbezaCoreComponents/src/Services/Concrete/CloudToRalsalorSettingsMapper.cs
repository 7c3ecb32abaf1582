/*
 * Converts cloud component settings into their Ralsalor counterparts. The constructor fills two
 * tables once, and nothing changes them afterwards. Each table pairs a cloud settings or data
 * source type with a converter. Map passes the settings and the settings table to the inherited
 * GetMapped, and nested data sources go through MapDataSource the same way. Most converters are
 * the generic MapSettings, which copies compatible properties and then rebuilds the barcode color
 * flag, data source and cell borders; images also have their bytes deflate-compressed.
 */
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Core.Components.Services.Abstract;
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.IO;
using System.IO.Compression;

namespace Norbeza.Core.Components.Services.Concrete
{
    /// <summary>
    /// Поддерживает ассоциативные мэппинги типов данных.
    /// </summary>
    public sealed class CloudToRalsalorSettingsMapper : SettingsMappingSupport, ICloudToRalsalorSettingsMapper
    {
        /// <summary>
        /// Мэппинги компонентов.
        /// </summary>
        private readonly IDictionary<Type, Func<ICloudComponentSettings, IComponentSettings>>
            _settingsMappings;

        /// <summary>
        /// Мэппинги источников данных.
        /// </summary>
        private readonly IDictionary<Type, Func<ICloudComponentDataSource, IComponentDataSource>>
            _dataSourceMappings;

        /// <summary>
        /// Создаёт экземпляр <see cref="CloudToRalsalorSettingsMapper"/>.
        /// </summary>
        public CloudToRalsalorSettingsMapper()
        {
            // The keys are cloud types, and each value builds the matching Ralsalor type. Every
            // entry except the image pair uses MapSettings. A component kind that is not listed
            // here has no converter in this direction, so a new kind needs a pair here and a
            // mirrored pair in RalsalorToCloudSettingsMapper.
            _settingsMappings = new Dictionary<Type, Func<ICloudComponentSettings, IComponentSettings>>
            {
                { typeof(CloudDoubleSideFrameSettings), MapSettings<CloudDoubleSideFrameSettings, DoubleSideFrameSettings> },
                { typeof(CloudFrameSettings), MapSettings<CloudFrameSettings, FrameSettings> },
                { typeof(CloudTextBoxSettings), MapSettings<CloudTextBoxSettings, TextBoxSettings> },
                { typeof(CloudImageSettings), MapImage },
                { typeof(CloudDisabledSettings), MapSettings<CloudDisabledSettings, DisabledSettings> },
                { typeof(CloudBarcode1DSettings), MapSettings<CloudBarcode1DSettings, Barcode1DSettings> },
                { typeof(CloudDataMatrixSettings), MapSettings<CloudDataMatrixSettings, DataMatrixSettings> },
                { typeof(CloudPdf417Settings), MapSettings<CloudPdf417Settings, Pdf417Settings> },
                { typeof(CloudQrCodeSettings), MapSettings<CloudQrCodeSettings, QrCodeSettings> },
                { typeof(CloudHoleSettings), MapSettings<CloudHoleSettings, HoleSettings> },
                { typeof(CloudIndentHoleSettings), MapSettings<CloudIndentHoleSettings, IndentHoleSettings> }
            };

            // Only text and variable data sources have converters. MapDataSource hands this table
            // to GetMapped.
            _dataSourceMappings = new Dictionary<Type, Func<ICloudComponentDataSource, IComponentDataSource>>
            {
                { typeof(CloudComponentTextDataSource), MapTextDataSource },
                { typeof(CloudComponentVariableDataSource), MapVariableDataSource }
            };
        }

        /// <inheritdoc cref="T"/>
        private ComponentTextDataSource MapTextDataSource(object value)
        {
            // Converters take a plain object, so a table entry that points at the wrong converter
            // fails here with InvalidCastException.
            var source = (CloudComponentTextDataSource)value;

            var target = CopyCompatibleProperties<CloudComponentTextDataSource, ComponentTextDataSource>(source);

            // Whatever the property copy left in Metadata is dropped, so the list ends up with
            // exactly one converted TextMetadata per source entry, in source order.
            target.Metadata.Clear();

            foreach(var sourceMetadata in source.Metadata)
            {
                target.Metadata.Add( MapTextMetadata(sourceMetadata));
            }

            return target;
        }

        /// <inheritdoc cref="T"/>
        public IComponentSettings Map(ICloudComponentSettings cloudSettings)
        {
            // Hands the settings table and the cloud-to-Ralsalor direction to the inherited
            // lookup, which picks the converter.
            return GetMapped<IComponentSettings, ICloudComponentSettings>(cloudSettings, _settingsMappings,
                MappingDirection.CloudToRalsalor);
        }

        /// <inheritdoc cref="T"/>
        private IComponentSettings MapImage(object value)
        {
            var source = (CloudImageSettings)value;

            // The ordinary property copy runs first, then ImageData is replaced so the Ralsalor
            // model holds deflate-compressed bytes. The reverse mapper decompresses them.
            var target = MapSettings<CloudImageSettings, ImageSettings>(source);
            target.ImageData = Compress(source.ImageData);

            return target;
        }

        /// <inheritdoc cref="T"/>
        private TRalsalorSettings MapSettings<TCloudSettings, TRalsalorSettings>(object value)
            where TRalsalorSettings : new()
        {
            // Casts the input, copies same-shaped properties, and then handles three cases by hand
            // that the copy does not cover: the barcode color flag, the nested data source, and
            // the cell border features. The `new()` constraint lets the copy helper create the
            // target type.
            var source = (TCloudSettings)value;

            var target = CopyCompatibleProperties<TCloudSettings, TRalsalorSettings>(source);

            // The flag is assigned by hand only when both sides are barcode settings. The reverse
            // mapper reads it with GetValueOrDefault, which shows the Ralsalor flag is nullable;
            // on this path it always receives a concrete value.
            if (source is ICloudBarcodeSettings sourceBarcodeSettings &&
                target is IBarcodeSettings targetBarcodeSettings)
            {
                targetBarcodeSettings.InvertColors = sourceBarcodeSettings.InvertColors;
            }

            // Whether the data source step runs depends on the target type here. The source's data
            // source is read by its interface type and, when present, converted through the data
            // source table.
            if (target is IEditableGridComponentSettings textSettings)
            {
                var dataSource = GetDataSource(source);

                if (dataSource != null)
                {
                    SetDataSource(target, MapDataSource(dataSource));
                }
            }

            // Settings that are not grid components stop here and skip the cell border step.
            if (!(target is IGridComponentSettings gridSettings))
                return target;

            // A null result leaves the target's cell features as the property copy produced them.
            var features = GetCellFeatures(source);

            if (features != null)
            {
                SetCellFeatures(target, MapCellFeatures(features));
            }

            return target;
        }
        
        /// <inheritdoc cref="T"/>
        private static TextMetadata MapTextMetadata(object value)
        {
            var source = (ICloudTextMetadata)value;


            // Metadata entries hold only flat values, so the compatible-property copy is the whole
            // conversion.
            return CopyCompatibleProperties<ICloudTextMetadata, TextMetadata>(source);
        }

        /// <inheritdoc cref="T"/>
        private IComponentDataSource MapDataSource(ICloudComponentDataSource source)
        {
            return GetMapped<IComponentDataSource, ICloudComponentDataSource>(source, _dataSourceMappings,
                MappingDirection.CloudToRalsalor);
        }

        /// <inheritdoc cref="T"/>
        private IComponentDataSource MapVariableDataSource(object value)
        {
            var source = (CloudComponentVariableDataSource)value;
            var target = CopyCompatibleProperties<CloudComponentVariableDataSource, ComponentVariableDataSource>(source);

            // The sequence is cleared and refilled so it holds only parts converted below, one per
            // source part, in source order.
            target.Sequence.Clear();

            foreach (var part in source.Sequence)
            {
                var targetPart = CopyCompatibleProperties<ICloudVariableSequencePart, VariableSequencePart>(part);

                // The part kind is called Type on the cloud side and PartType here, so it is set
                // by hand after the copy.
                targetPart.PartType = part.Type;

                target.Sequence.Add(targetPart);
            }

            return target;
        }

        /// <inheritdoc cref="T"/>
        private static CellFeatures MapCellFeatures(ICloudCellFeatures source)
        {
            // Builds a fresh CellFeatures and converts each of the four sides independently
            // through MapCellSide.
            return new CellFeatures
            {
                Top = MapCellSide(source.Top),
                Left = MapCellSide(source.Left),
                Right = MapCellSide(source.Right),
                Bottom = MapCellSide(source.Bottom)
            };
        }

        /// <inheritdoc cref="T"/>
        private static CellSideFeatures MapCellSide(ICloudCellSideFeatures source)
        {
            return CopyCompatibleProperties<ICloudCellSideFeatures, CellSideFeatures>(source);
        }

        /// <inheritdoc cref="T"/>
        private static ICloudComponentDataSource GetDataSource<T>(T source)
        {
            return GetProperty<ICloudComponentDataSource>(source);
        }
        
        /// <inheritdoc cref="T"/>
        private static ICloudCellFeatures GetCellFeatures<T>(T source)
        {
            return GetProperty<ICloudCellFeatures>(source);
        }

        /// <inheritdoc cref="T"/>
        private static void SetDataSource<T>(T target, IComponentDataSource value)
        {
            SetProperty(target, value);
        }

        /// <inheritdoc cref="T"/>
        private void SetCellFeatures<T>(T target, ICellFeatures value)
        {
            SetProperty(target, value);
        }

        /// <inheritdoc cref="T"/>
        private static byte[] Compress(byte[] data)
        {
            // The DeflateStream must be disposed before ToArray so its final block is flushed into
            // outputStream. Disposing it also closes outputStream, but MemoryStream.ToArray still
            // returns the data after close. A null array throws at data.Length.
            using (var outputStream = new MemoryStream())
            {
                using (var compressionStream = new DeflateStream(outputStream, CompressionMode.Compress))
                {
                    compressionStream.Write(data, 0, data.Length);
                }
                return outputStream.ToArray();
            }
        }
    }
}
