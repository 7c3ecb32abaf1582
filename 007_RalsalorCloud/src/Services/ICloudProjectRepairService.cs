/*
 * Declares a repair entry point over string content, plus prioritised repairers that report which
 * content they support.
 */
namespace Ralsalor.Cloud.Services
{
    public interface ICloudProjectRepairService
    {
        string Repair(string content);
    }
    public interface ICloudProjectRepairer
    {
        int Priority { get; }
        bool IsSupported(string content);
        string Repair(string content);
    }
}
