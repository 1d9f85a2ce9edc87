/*
 * Declares an empty public class in the ValneZo namespace, with no members.
 */
namespace ValneZo
{
    public class ControlsPlaceholder
    {
    }
}
