/*
 * Declares an empty public class whose only member is a parameterless constructor.
 */
namespace NeoCoreLib
{
    public class EmptyPlaceholder
    {
        public EmptyPlaceholder()
        {
        }
    }
}
