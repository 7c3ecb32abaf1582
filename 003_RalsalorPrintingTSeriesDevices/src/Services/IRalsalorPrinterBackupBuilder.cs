/*
 * Declares a contract for collecting byte-array pages, fetching a page by number, validating
 * input, and building one byte array.
 */
namespace Ralsalor.Printing.TSeriesDevices.Services
{
	public interface IRalsalorPrinterBackupBuilder
	{
		void Initialize(int deviceCode, int pageCount, int pageSize, int version);
		void AddPage(byte[] response);
		byte[] GetPage(int pageNumber);
		bool Validate(byte[] input);
		byte[] Build();
	}
}
