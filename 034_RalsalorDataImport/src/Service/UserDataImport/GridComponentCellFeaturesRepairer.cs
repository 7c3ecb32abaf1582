/*
 * Repairs stored user data templates with priority 1. Check accepts only non-empty content that
 * the base class's check flags. Repair returns the base class's updated content, or the input when
 * that is null. Any exception is logged with this repairer's name and gives null.
 */
using System;
using Microsoft.Extensions.Logging;
using Ralsalor.Database.Repairers;
using Ralsalor.DataImport.Properties;

namespace Ralsalor.DataImport.Service.UserDataImport
{
	public class GridComponentCellFeaturesRepairer : TemplateRepairerJsonBase, IUserDataTemplateRepairer
	{
		private readonly ILogger<GridComponentCellFeaturesRepairer> _logger;

		public GridComponentCellFeaturesRepairer(
			ILogger<GridComponentCellFeaturesRepairer> logger)
		{
			_logger = logger;
		}

		public int Priority => 1;

		public bool Check(string content)
		{
			return !string.IsNullOrEmpty(content) && CheckTemplateContent(content);
		}

		public string Repair(string content)
		{
			try
			{
				return UpdateTemplateContent(content) ?? content;
			}
			catch (Exception e)
			{
				_logger.LogError(e, Resources.RepairDatabaseError, nameof(GridComponentCellFeaturesRepairer));
				return null;
			}
		}
	}
}
