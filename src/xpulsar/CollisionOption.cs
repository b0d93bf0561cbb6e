/*
 * Choices for what happens when a file name is already taken.
 */
namespace xpulsar
{
    public enum CollisionOption
    {
        GenerateUniqueName = 0,
        ReplaceExisting = 1,
        FailIfExists = 2,
        OpenIfExists = 3,
    }
}
