/*
 * Numeric kinds of text source, read by the data-source converter.
 */
namespace Ralsalor.Cloud.Components
{
  public enum CloudDataSourceType
  {
    Text = 0,
    Variable,
  }
}
