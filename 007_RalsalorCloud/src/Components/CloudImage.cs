/*
 * Image bytes held in a project, identified by a string Id.
 */
namespace Ralsalor.Cloud.Components
{
  public class CloudImage
  {
    public string Id { get; set; }

    public byte[] ImageData { get; set; }
  }
}
