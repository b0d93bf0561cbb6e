/*
 * Event data with a file name, a document node expression defaulting to "window.document", header
 * and footer nodes, and a print-option dictionary.
 */
using System.Collections.Generic;

namespace xpulsar
{
  public class PDFEventArgs : System.EventArgs
  {
    internal PDFEventArgs()
    { DocumentNodeToSave = "window.document"; }

    public string FileName { get; set; }

    public string DocumentNodeToSave { get; set; }

    public string HeaderNode { get; set; }

    public string FooterNode { get; set; }

    public Dictionary<string, object> PrintOptions { get; set; }
  }
}
