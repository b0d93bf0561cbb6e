/*
 * Looks up text by namespace, type and name keys. GetText returns the string, while TryGetText
 * returns a bool and hands the text back through an out parameter. Each has a format-argument
 * overload.
 */
namespace xpulsar.ListViewPerformance
{
    public interface ITextProvider
    {
        string GetText(string namespaceKey, string typeKey, string name);
        string GetText(string namespaceKey, string typeKey, string name, params object[] formatArgs);
        bool TryGetText(out string textValue, string namespaceKey, string typeKey, string name);
        bool TryGetText(out string textValue, string namespaceKey,string typeKey, string name, params object[] formatArgs);
    }
}
