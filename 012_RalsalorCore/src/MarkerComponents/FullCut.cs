/*
 * Full cut choice: EndOnly, which is the default value, or EachSet.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum FullCut
	{
		EndOnly,
		EachSet
	}
}
