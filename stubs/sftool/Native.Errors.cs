// Stand-in: the native sftool engine, the objects behind the error collection (ErrorContainer, ErrorMessage).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

internal class ErrorContainer : NativeStruct {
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
