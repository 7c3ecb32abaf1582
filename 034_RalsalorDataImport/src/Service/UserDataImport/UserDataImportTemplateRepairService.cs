/*
 * Runs stored template content through each injected repairer whose check accepts it, in ascending
 * priority, feeding each repairer the output of the previous one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.DataImport.Service.UserDataImport
{
	public class UserDataImportTemplateRepairService : IUserDataImportTemplateRepairService
	{
		private readonly IEnumerable<IUserDataTemplateRepairer> _userDataTemplateRepairers;

		public UserDataImportTemplateRepairService(IEnumerable<IUserDataTemplateRepairer> userDataTemplateRepairers)
		{
			_userDataTemplateRepairers = userDataTemplateRepairers;
		}

		public string Repair(string content)
		{
			// Check is always given the original content, never the partly repaired result.
			// OrderBy is stable, so repairers with equal priority keep their injected order. When
			// nothing matches, the input is returned unchanged.
			var repairers =
				_userDataTemplateRepairers
					.Where(e => e.Check(content))
					.OrderBy(e => e.Priority);

			var repairedContent = content;
			foreach (var repairer in repairers)
			{
				repairedContent = repairer.Repair(repairedContent);
			}

			return repairedContent;
		}
	}
}
