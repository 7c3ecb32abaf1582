/*
 * Declares a parameterless check-and-repair pair with no session argument.
 */
namespace Ralsalor.Database
{
    public interface IDatabaseDefaultTemplateRepairer
    {
        void Repair();
        bool Check();
    }
}
