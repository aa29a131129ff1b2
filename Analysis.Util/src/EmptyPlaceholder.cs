/*
 * Empty class with only a parameterless constructor, holding no state or behavior.
 */
namespace Analysis.Util
{
	public class EmptyPlaceholder
	{
		public EmptyPlaceholder()
		{
		}
	}
}
