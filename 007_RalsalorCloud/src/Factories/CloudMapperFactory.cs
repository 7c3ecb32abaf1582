/*
 * Builds one AutoMapper configuration that maps component settings, data sources, variable
 * sequence parts and cell features between the Ralsalor model types and their Cloud counterparts,
 * in both directions. Image bytes are inflated on the way to the Cloud form and deflated on the
 * way back, through the Compress and Decompress helpers below. Maps declared on interfaces use
 * Include or IncludeAllDerived, so a value typed as an interface is mapped by its runtime concrete
 * type.
 */
using AutoMapper;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using System.IO;
using System.IO.Compression;

namespace Ralsalor.Cloud.Factories
{
	public static class CloudMapperFactory
	{
		public static IMapper Create()
		{
			var config = new MapperConfiguration(cfg =>
			{
				cfg.CreateMap<IDoubleSideFrameSettings, CloudDoubleSideFrameSettings>();
				cfg.CreateMap<IFrameSettings, CloudFrameSettings>();
				cfg.CreateMap<ITextBoxSettings, CloudTextBoxSettings>();
				// Incoming ImageData is read as raw Deflate data and inflated, so the Cloud object
				// carries the uncompressed bytes.
				cfg.CreateMap<IImageSettings, CloudImageSettings>()
					.ForMember(dest => dest.ImageData, opt => opt.MapFrom(src => Decompress(src.ImageData)));
				cfg.CreateMap<IDisabledSettings, CloudDisabledSettings>();
				cfg.CreateMap<IBarcode1DSettings, CloudBarcode1DSettings>();
				cfg.CreateMap<IDataMatrixSettings, CloudDataMatrixSettings>();
				cfg.CreateMap<IPdf417Settings, CloudPdf417Settings>();
				cfg.CreateMap<IQrCodeSettings, CloudQrCodeSettings>();
				cfg.CreateMap<IComponentTextDataSource, CloudComponentTextDataSource>();
				cfg.CreateMap<IComponentVariableDataSource, CloudComponentVariableDataSource>();
				// The property is named PartType on one side and Type on the other, so it needs an
				// explicit member map. The reverse map further down mirrors it.
				cfg.CreateMap<VariableSequencePart, CloudVariableSequencePart>()
					.ForMember(dest => dest.Type, opt => opt.MapFrom(src => src.PartType));
				// Include sends a source whose runtime type is VariableSequencePart to the
				// concrete map above, which also carries the PartType rename.
				cfg.CreateMap<IVariableSequencePart, ICloudVariableSequencePart>()
					.Include<VariableSequencePart, CloudVariableSequencePart>();
				cfg.CreateMap<IComponentDataSource, ICloudComponentDataSource>()
					.Include<IComponentTextDataSource, CloudComponentTextDataSource>()
					.Include<IComponentVariableDataSource, CloudComponentVariableDataSource>();
				// IncludeAllDerived picks up the settings maps above whose types derive from these
				// interfaces.
				cfg.CreateMap<IComponentSettings, ICloudComponentSettings>().IncludeAllDerived();

				cfg.CreateMap<CloudDoubleSideFrameSettings, DoubleSideFrameSettings>();
				cfg.CreateMap<CloudFrameSettings, FrameSettings>();
				cfg.CreateMap<CloudTextBoxSettings, TextBoxSettings>();
				cfg.CreateMap<CloudImageSettings, ImageSettings>()
					.ForMember(dest => dest.ImageData, opt => opt.MapFrom(src => Compress(src.ImageData)));
				cfg.CreateMap<CloudDisabledSettings, DisabledSettings>();
				cfg.CreateMap<CloudBarcode1DSettings, Barcode1DSettings>();
				cfg.CreateMap<CloudDataMatrixSettings, DataMatrixSettings>();
				cfg.CreateMap<CloudPdf417Settings, Pdf417Settings>();
				cfg.CreateMap<CloudQrCodeSettings, QrCodeSettings>();
				cfg.CreateMap<CloudComponentTextDataSource, ComponentTextDataSource>();
				cfg.CreateMap<CloudComponentVariableDataSource, ComponentVariableDataSource>();
				cfg.CreateMap<CloudVariableSequencePart, VariableSequencePart>()
					.ForMember(dest => dest.PartType, opt => opt.MapFrom(src => src.Type));
				cfg.CreateMap<ICloudVariableSequencePart, IVariableSequencePart>()
					.Include<CloudVariableSequencePart, VariableSequencePart>();
				cfg.CreateMap<ICloudComponentDataSource, IComponentDataSource>()
					.Include<CloudComponentTextDataSource, ComponentTextDataSource>()
					.Include<CloudComponentVariableDataSource, ComponentVariableDataSource>();
				cfg.CreateMap<ICloudComponentSettings, IComponentSettings>().IncludeAllDerived();

				// An interface cannot be instantiated as a destination, so ConstructUsing supplies
				// the concrete object that AutoMapper then fills.
				cfg.CreateMap<ICellFeatures, ICloudCellFeatures>()
					.ConstructUsing(_ => new CloudCellFeatures());
				cfg.CreateMap<ICloudCellFeatures, ICellFeatures>()
					.ConstructUsing(_ => new CellFeatures());
				cfg.CreateMap<ICellSideFeatures, ICloudCellSideFeatures>()
					.ConstructUsing(_ => new CloudCellSideFeatures());
				cfg.CreateMap<ICloudCellSideFeatures, ICellSideFeatures>()
					.ConstructUsing(_ => new CellSideFeatures());
			});

			// Every call builds a new configuration and mapper.
			return config.CreateMapper();
		}

		public static byte[] Compress(byte[] data)
		{
			var output = new MemoryStream();
			// Disposing the DeflateStream before ToArray writes the final compressed block.
			// ToArray still works after the MemoryStream has been closed with it.
			using (var dstream = new DeflateStream(output, CompressionMode.Compress))
				dstream.Write(data, 0, data.Length);
			return output.ToArray();
		}

		public static byte[] Decompress(byte[] data)
		{
			var input = new MemoryStream(data);
			var output = new MemoryStream();
			// Input must be raw Deflate with no zlib or gzip header, so output from Compress
			// round-trips.
			using (var dstream = new DeflateStream(input, CompressionMode.Decompress))
				dstream.CopyTo(output);
			return output.ToArray();
		}
	}
}
