/*
 * One repairer for template text, with a priority, a check of whether content applies, and a
 * repair method.
 */
namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface IUserDataTemplateRepairer
    {
        int Priority { get; }

        bool Check(string content);

        string Repair(string content);
    }
}
