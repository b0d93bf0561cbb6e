/*
 * Chooses which corners of a view are rounded: left, right, all or none.
 */
namespace FreshEssentials
{
    public enum RoundedCorners
    {
        left = 0,
        right = 1,
        all = 2,
        none = 3,
    }
}
