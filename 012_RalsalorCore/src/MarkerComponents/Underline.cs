/*
 * On/off underline switch for text; an unset value means Off.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum Underline
	{
		Off,
		On
	}
}
