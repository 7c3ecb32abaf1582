/*
 * Plain record of one document kept in a project's Documents list, with no behavior or checks of
 * its own.
 */
namespace Ralsalor.Cloud.Components
{
  public class CloudDocumentInfo
  {
    public int Id { get; set; }

    public int DeviceId { get; set; }

    public int MediaId { get; set; }

    public int MarkingModeId { get; set; }

    public string Name { get; set; }

    public int Settings { get; set; }

    public int TemplateId { get; set; }

    public string Version { get; set; }
  }
}
