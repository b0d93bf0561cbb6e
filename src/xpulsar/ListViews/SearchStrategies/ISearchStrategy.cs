/*
 * Gives a search screen its placeholder text and whether it searches online.
 */
namespace xpulsar.ListViews.SearchStrategies
{
    public interface ISearchStrategy
    {
        string SearchPlaceholderText { get; }
        bool UsingOnlineSearch { get; }
    }
}
