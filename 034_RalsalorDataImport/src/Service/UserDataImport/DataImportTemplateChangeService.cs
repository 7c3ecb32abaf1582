/*
 * Loads a saved user import template into a step's import context. It replaces the additional
 * columns, sorting, filtering and settings, and copies the row range, merge count and header flag
 * onto the connection.
 */
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.Service.UserDataImport
{
	public class DataImportTemplateChangeService : IDataImportTemplateChangeService
	{
		private readonly ISerializer _serializer;
		private readonly IEventAggregator _eventAggregator;

		public DataImportTemplateChangeService(
			ISerializer serializer,
			IEventAggregator eventAggregator)
		{
			_serializer = serializer;
			_eventAggregator = eventAggregator;
		}

		/// <summary>
		/// The serialized content supplies columns, sorting, filtering and settings, while the row
		/// range, merge count and header flag come from the template record itself.
		/// </summary>
		public void Apply(IUserDataImportTemplate template, string markerTemplate, IDataImportStepViewModel step)
		{
			var deserializedTemplate = _serializer.Deserialize<DataImportContext>(template.TemplateContent);

			// Each existing additional column is discarded. Each format entry is rebuilt as a new
			// DataEditorColumnViewModel wired to this event aggregator, with its text and padding
			// options copied over.
			step.DataImportContext.AdditionalColumns.Clear();
			foreach (var column in deserializedTemplate.AdditionalColumns)
			{
				step.DataImportContext.AdditionalColumns.Add(
					new ColumnContext(column.Name,
						column.Format.Select<IDataEditorColumnViewModel, IDataEditorColumnViewModel>(e => new DataEditorColumnViewModel(e.Name, e.Index, e.CanTypeText, e.ColumnType, _eventAggregator)
						{
							Text = e.Text,
							PaddingChar = e.PaddingChar,
							IsLeftPadding = e.IsLeftPadding,
							IsPaddingEnabled = e.IsPaddingEnabled
						})
							.ToList()));
			}

			step.DataImportContext.SortDescriptors = deserializedTemplate.SortDescriptors;
			step.DataImportContext.Settings = deserializedTemplate.Settings;
			step.DataImportContext.Connection.MarkingDocumentTemplate = markerTemplate;
			step.DataImportContext.FilterDescriptors = deserializedTemplate.FilterDescriptors;
			step.DataImportContext.Connection.FromRow = template.FromRow;
			step.DataImportContext.Connection.ToRow = template.ToRow;
			// A custom range is on only when both bounds are set; merging is on whenever a merge
			// count is set.
			step.DataImportContext.Connection.CustomRange = template.ToRow.HasValue && template.FromRow.HasValue;
			step.DataImportContext.Connection.MergeRowsNumber = template.MergeRowsNumber;
			step.DataImportContext.Connection.MergeRows = template.MergeRowsNumber.HasValue;
			// The header flag is applied only to data-table connections.
			if (step.DataImportContext.Connection is IDataTableConnectionViewModel connection)
			{
				connection.IsColumnNamesInFirstRow = template.IsColumnNamesInFirstRow;
			}
		}
	}
}
