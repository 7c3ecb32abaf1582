/*
 * Declares a helper that returns a file's size, as a long, from its path.
 */
using Ralsalor.Core.Interaction;

namespace Ralsalor.Printing.GridReliant.Services
{
	public interface IFileHelperService
	{
		long GetFileSizeFromFilePath(string filePath);
	}
}
