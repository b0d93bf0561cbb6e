/*
 * Search layout and scope enums; each starts at 0, which is its default value.
 */
namespace xpulsar.Views
{
    public enum SearchLayoutMode { table = 0, oneCol, twoCol };
    public enum SearchMode { all = 0, own }
}
