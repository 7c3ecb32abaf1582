/*
 * Generic JSON conversion of reference types to and from strings.
 */
namespace Ralsalor.Cloud.Services
{
  public interface ICloudSerializer
  {
    string Serialize<T>(T item) where T : class;

    T Deserialize<T>(string json) where T : class;
  }
}
