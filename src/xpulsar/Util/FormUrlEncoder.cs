/*
 * Defines three small holders, each pairing a label with an action string, or a title with a
 * document id and index. All of their values are set only in the constructors.
 */
namespace xpulsar.Util
{
    /// <summary>
    /// The label and action are stored exactly as passed, with no null or empty checks.
    /// </summary>
    public class CustomButtonAction
    {
        public string ButtonLabel { get; private set; }
        public string ButtonAction { get; private set; }
        public CustomButtonAction(string label, string action)
        {
            ButtonLabel = label;
            ButtonAction = action;
        }
    }

    public class CustomLinkAction
    {
        public string LinkLabel { get; private set; }
        public string LinkAction { get; private set; }
        public CustomLinkAction(string label, string action)
        {
            LinkLabel = label;
            LinkAction = action;
        }
    }

    /// <summary>
    /// DocumentTitle is filled from the constructor's label parameter.
    /// </summary>
    public class DocumentButtonAction
    {
        public string DocumentTitle { get; }
        public string DocumentId { get; }
        public int DocumentIndex { get; }

        public DocumentButtonAction(string label, string id, int docidx)
        {
            this.DocumentTitle = label;
            this.DocumentId = id;
            this.DocumentIndex = docidx;
        }
    }
}
