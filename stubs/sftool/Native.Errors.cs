// Stand-in: the native sftool engine, the objects behind the error collection (ErrorContainer, ErrorMessage).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Garnovia.Native {

/// <summary>
/// The messages a call leaves for its caller, and the server's error code and description when the
/// failure came from the server's side. Each pushed message is also logged.
/// </summary>
internal class ErrorContainer : NativeStruct {
  public List<ErrorMessage> messages = new List<ErrorMessage>();
  public string sfError = "";
  public string sfErrorDescription = "";

  internal void Push(int level, string message) {
    Push("sftool", 0, "", level, message);
  }

  internal void Push(string fileName, int line, string function, int level, string message) {
    string text = (message ?? "").Replace("%%", "%");
    messages.Add(new ErrorMessage { fileName = fileName ?? "", line = line, function = function ?? "", level = level, message = text });
    Logger.Write(level, (function ?? "").Length > 0 ? function + ": " + text : text);
  }

  internal string Formatted() {
    StringBuilder sb = new StringBuilder();
    foreach (ErrorMessage m in messages) {
      if (sb.Length > 0)
        sb.Append('\n');
      sb.Append(m.message);
    }
    return sb.ToString();
  }

  /// <summary>The message to show: the server's description first, else the first message.</summary>
  internal string AlertMessage() {
    if (sfErrorDescription.Length > 0)
      return sfErrorDescription;
    ErrorMessage first = messages.OrderBy(m => m.level).FirstOrDefault();
    return first != null ? first.message : "";
  }

  internal void Clear() {
    messages.Clear();
    sfError = "";
    sfErrorDescription = "";
  }
}

internal class ErrorMessage : NativeStruct {
  public int level;
  public string fileName = "";
  public int line;
  public int column;
  public string tag = "";
  public string function = "";
  public string message = "";
}

}
