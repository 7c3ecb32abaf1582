/*
 * Recomputes stored module sizes for one-dimensional barcode settings and corrects some stored UPC
 * values. Repair reads four raw SQL result sets first: barcodes, per-project default ids,
 * serialized component lists and per-layer barcode values. It then groups the barcodes to find
 * each group's component list, and for every 1D setting with a size calculator it recomputes
 * ModuleSize from the widest stored value. Check reports whether any non-deprecated 1D setting
 * still has a zero ModuleSize. All writes are collected in memory and issued afterwards inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Database.Core;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Common.Services;
using Ralsalor.Database;

namespace Ralsalor.Business.Repairers
{
	public class BarcodeSettingsRepairer : IProjectFileSchemaRepairer
	{
		/// <summary>
		/// Row of the component-list query: column 0 is the id matched against barcode groups,
		/// column 1 the serialized IComponentSettings list.
		/// </summary>
		private class EAN13InputData
		{
			private long _projectId;

			private string _serializedComponents;

			public long ProjectId
			{
				get
				{
					return this._projectId;
				}
				set
				{
					this._projectId = value;
				}
			}

			public string SerializedComponents
			{
				get
				{
					return this._serializedComponents;
				}
				set
				{
					this._serializedComponents = value;
				}
			}

			/// <summary>
			/// Columns are read by position; a null in either column makes the cast throw.
			/// </summary>
			public EAN13InputData(IReadOnlyList<object> input)
			{
				this.ProjectId = (long)input[0];
				this.SerializedComponents = (string)input[1];
			}
		}

		/// <summary>
		/// Row of the barcode query; a null BarcodeType makes Repair fall back to the project's
		/// default id.
		/// </summary>
		private class BarcodeData
		{
			private long _id;

			private long? _barcodeType;

			private long _projectId;

			public long Id
			{
				get
				{
					return this._id;
				}
				set
				{
					this._id = value;
				}
			}

			public long? BarcodeType
			{
				get
				{
					return this._barcodeType;
				}
				set
				{
					this._barcodeType = value;
				}
			}

			public long ProjectId
			{
				get
				{
					return this._projectId;
				}
				set
				{
					this._projectId = value;
				}
			}

			public BarcodeData(object[] input)
			{
				this.Id = (long)input[0];
				// The as-cast yields null for a database null instead of throwing.
				this.BarcodeType = (input[1] as long?);
				this.ProjectId = (long)input[2];
			}
		}

		/// <summary>
		/// Row of the value query; column 3, stored as ProjectId, is what Repair compares against
		/// barcode ids to assign values to a group.
		/// </summary>
		private class BarcodeValue
		{
			private long _barcodeId;

			private Guid _layerObjectId;

			private string _value;

			private long? _projectId;

			public long BarcodeId
			{
				get
				{
					return this._barcodeId;
				}
				set
				{
					this._barcodeId = value;
				}
			}

			public Guid LayerObjectId
			{
				get
				{
					return this._layerObjectId;
				}
				set
				{
					this._layerObjectId = value;
				}
			}

			public string Value
			{
				get
				{
					return this._value;
				}
				set
				{
					this._value = value;
				}
			}

			public long? ProjectId
			{
				get
				{
					return this._projectId;
				}
				set
				{
					this._projectId = value;
				}
			}

			public BarcodeValue(object[] input)
			{
				this.BarcodeId = (long)input[0];
				this.LayerObjectId = (Guid)input[1];
				this.Value = (string)input[2];
				this.ProjectId = (input[3] as long?);
			}
		}

		private readonly ISerializer _serializer;

		/// <summary>
		/// Repair takes the one calculator that reports support for a setting; SingleOrDefault
		/// throws if two calculators claim the same setting.
		/// </summary>
		private readonly IBarcodeSizeCalculator[] _barcodeSizeCalculators;

		/// <summary>
		/// Supplies the fallback value when a setting has no stored values.
		/// </summary>
		private readonly Ralsalor.Common.Models.Barcodes.IBarcodeInfo[] _supportedBarcodes;

		public BarcodeSettingsRepairer(ISerializer serializer, IBarcodeSizeCalculator[] barcodeSizeCalculators, Ralsalor.Common.Models.Barcodes.IBarcodeInfo[] barcodeInfos)
		{
			this._serializer = serializer;
			this._barcodeSizeCalculators = barcodeSizeCalculators;
			this._supportedBarcodes = barcodeInfos;
		}

		public string Name
		{
			get
			{
				return "";
			}
		}

		public bool IsConfirmationNeeded
		{
			get
			{
				return true;
			}
		}

		public void Repair(ISessionManager sessionManager)
		{
			// All queries run before any change, so the loop below works on in-memory snapshots.
			List<BarcodeData> barcodes = GetBarcodes(sessionManager);
			Dictionary<long, long> defaultInputIds = GetDefaultInputIds(sessionManager);
			IList<EAN13InputData> inputs = GetInputData(sessionManager);
			List<BarcodeValue> values = GetBarcodeValues(sessionManager).ToList();
			// Barcodes sharing a project and the same second column share one component list.
			IEnumerable<IGrouping<ValueTuple<long, long?>, BarcodeData>> groups = barcodes.GroupBy(b => new ValueTuple<long, long?>(b.ProjectId, b.BarcodeType));

			List<EAN13InputData> changedInputs = new List<EAN13InputData>();
			List<BarcodeValue> changedValues = new List<BarcodeValue>();

			foreach (IGrouping<ValueTuple<long, long?>, BarcodeData> group in groups)
			{
				long? inputId = group.Key.Item2;
				List<BarcodeData> groupBarcodes = group.AsEnumerable().ToList();
				if (!inputId.HasValue)
				{
					// The dictionary indexer throws KeyNotFoundException if the project has no
					// default row.
					inputId = defaultInputIds[group.Key.Item1];
				}

				// First throws if no component list carries this id.
				EAN13InputData input = inputs.First(i => i.ProjectId == inputId);
				List<long> barcodeIds = groupBarcodes.Select(b => b.Id).ToList();
				// Values are kept when their fourth column equals one of this group's barcode ids.
				List<BarcodeValue> groupValues = values.Where(v => v.ProjectId.HasValue && barcodeIds.Contains(v.ProjectId.Value)).ToList();

				List<IComponentSettings> components = _serializer.Deserialize<List<IComponentSettings>>(input.SerializedComponents);
				List<IBarcode1DSettings> barcodeSettings = components.OfType<IBarcode1DSettings>()
					.Where(s => !Ralsalor.Core.MarkerComponents.DeprecatedBarcodeTypes.Contains(s.CodeType))
					.ToList();

				bool changed = false;
				foreach (IBarcode1DSettings settings in barcodeSettings)
				{
					IBarcodeSizeCalculator calculator = _barcodeSizeCalculators.SingleOrDefault(c => c.IsSupported(settings));
					if (calculator != null)
					{
						changed = true;
						List<BarcodeValue> settingsValues = groupValues.Where(v => v.LayerObjectId == settings.Id).ToList();
						// FixValues changes the BarcodeValue objects in place, so the width
						// ranking below already sees corrected strings.
						IEnumerable<BarcodeValue> fixedValues = FixValues(settings.CodeType, settingsValues);
						changedValues.AddRange(fixedValues);

						// Values are ranked by the width the calculator reports at module size 1.
						// For example, widths 95 and 113 pick the 113 value; no values yields
						// null.
						string widestValue = settingsValues
							.Select(v => v.Value)
							.OrderByDescending(v => calculator.CalculateWidth(1, settings.DoNotRenderChecksum, v))
							.FirstOrDefault();
						if (string.IsNullOrEmpty(widestValue))
						{
							// Single throws unless exactly one supported barcode has this code
							// type.
							widestValue = _supportedBarcodes.Single(b => b.BarcodeType == settings.CodeType).DefaultValue;
						}

						settings.ModuleSize = calculator.CalculateModuleSize(settings, widestValue);
						// Width is cleared once the module size has been recomputed from the
						// widest value.
						settings.BarcodeWidth = 0;
					}
				}

				// changed is set whenever any calculator matched, even if the new module size
				// equals the old one, so the whole list is re-serialized.
				if (changed)
				{
					input.SerializedComponents = _serializer.Serialize<List<IComponentSettings>>(components);
					changedInputs.Add(input);
				}
			}

			// Both update loops share one transaction, so a failure leaves neither component lists
			// nor values partly written.
			sessionManager.RunTransactional(session =>
			{
				foreach (EAN13InputData input in changedInputs)
				{
					session.CreateSQLQuery("")
						.SetInt64("", input.ProjectId)
						.SetString("", input.SerializedComponents)
						.ExecuteUpdate();
				}

				foreach (BarcodeValue value in changedValues)
				{
					session.CreateSQLQuery("")
						.SetInt64("", value.BarcodeId)
						.SetString("", value.Value)
						.ExecuteUpdate();
				}
			});
		}

		/// <summary>
		/// Returns at the first component list that has a non-deprecated 1D setting with ModuleSize
		/// 0, meaning Repair still has work to do.
		/// </summary>
		public bool Check(ISessionManager sessionManager)
		{
			foreach (EAN13InputData input in GetInputData(sessionManager).ToList())
			{
				if (_serializer.Deserialize<List<IComponentSettings>>(input.SerializedComponents)
					.OfType<IBarcode1DSettings>()
					.Where(s => !Ralsalor.Core.MarkerComponents.DeprecatedBarcodeTypes.Contains(s.CodeType))
					.Any(s => s.ModuleSize == 0))
				{
					return true;
				}
			}

			return false;
		}

		private static Dictionary<long, long> GetDefaultInputIds(ISessionManager sessionManager)
		{
			// ToDictionary throws on a duplicate project id in column 0.
			return sessionManager.Run(session => session.CreateSQLQuery("")
				.AddScalar("", NHibernateUtil.Int64)
				.AddScalar("", NHibernateUtil.Int64)
				.List<object[]>()
				.ToDictionary(row => (long)row[0], row => (long)row[1]));
		}

		private static List<BarcodeData> GetBarcodes(ISessionManager sessionManager)
		{
			return sessionManager.Run(session => session.CreateSQLQuery("")
				.AddScalar("", NHibernateUtil.Int64)
				.AddScalar("", NHibernateUtil.Int64)
				.AddScalar("", NHibernateUtil.Int64)
				.List<object[]>()
				.Select(row => new BarcodeData(row))).ToList();
		}

		private static IList<EAN13InputData> GetInputData(ISessionManager sessionManager)
		{
			return sessionManager.Run(session => session.CreateSQLQuery("")
				.AddScalar("", NHibernateUtil.Int64)
				.AddScalar("", NHibernateUtil.String)
				.List<object[]>()
				.Select(row => new EAN13InputData(row))).ToList();
		}

		private static IList<BarcodeValue> GetBarcodeValues(ISessionManager sessionManager)
		{
			return sessionManager.Run(session => session.CreateSQLQuery("")
				.AddScalar("", NHibernateUtil.Int64)
				.AddScalar("", NHibernateUtil.Guid)
				.AddScalar("", NHibernateUtil.String)
				.AddScalar("", NHibernateUtil.Int64)
				.SetCacheMode(CacheMode.Get)
				.List<object[]>()
				.Select(row => new BarcodeValue(row))).ToList();
		}

		/// <summary>
		/// Returns only the values it changed; code types other than UpcE and UpcA yield an empty
		/// list.
		/// </summary>
		private static IEnumerable<BarcodeValue> FixValues(BarcodeType codeType, IList<BarcodeValue> values)
		{
			List<BarcodeValue> fixedValues = new List<BarcodeValue>();

			if (codeType == BarcodeType.UpcE)
			{
				foreach (BarcodeValue value in values)
				{
					// Only six-character UPC-E values are rewritten; other lengths are left
					// untouched.
					if (value.Value.Length == 6)
					{
						value.Value = "" + value.Value;
						fixedValues.Add(value);
					}
				}
			}

			if (codeType == BarcodeType.UpcA)
			{
				foreach (BarcodeValue value in values)
				{
					if (value.Value.Length == 12)
					{
						// Twelve-character UPC-A values keep their first eleven characters, e.g.
						// "012345678905" becomes "01234567890".
						value.Value = value.Value.Substring(0, 11);
						fixedValues.Add(value);
					}
				}
			}

			return fixedValues;
		}
	}
}
