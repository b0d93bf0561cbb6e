// Stand-in: the native sftool engine, entry points: the error collection (ErrorContainer, ErrorMessage).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of ErrorContainer, ErrorMessage. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // ErrorContainer
  public static void delete_ErrorContainer(HandleRef self) => H.Delete(self);
  public static void ErrorContainer_pushMessage__SWIG_0(HandleRef self, string fileName, int line, string function, int level, string format) { }
  public static void ErrorContainer_pushMessage__SWIG_1(HandleRef self, string tag, int line, int column, int level, string format) { }
  public static void ErrorContainer_concatMessages(HandleRef self, HandleRef ec) { }
  public static string ErrorContainer_getFormattedMessages(HandleRef self) => "";
  public static string ErrorContainer_getAlertMessage__SWIG_0(HandleRef self, string sfAlertTitle, string otherTitle, out string alertTitle) { alertTitle = ""; return ""; }
  public static string ErrorContainer_getAlertMessage__SWIG_1(HandleRef self) => "";
  public static string ErrorContainer_getRootCauseMessage(HandleRef self) => "";
  public static void ErrorContainer_setSfError(HandleRef self, string arg1) { }
  public static void ErrorContainer_setSfErrorDescription(HandleRef self, string arg1) { }
  public static string ErrorContainer_getSfError(HandleRef self) => "";
  public static string ErrorContainer_getSfErrorDescription(HandleRef self) => "";
  public static void ErrorContainer_clear(HandleRef self) { }
  public static void ErrorContainer_print(HandleRef self) { }
  public static void ErrorContainer_loadMessages(HandleRef self, HandleRef list) { }
  public static IntPtr new_ErrorContainer() => H.Own(new ErrorContainer());

  // ErrorMessage
  public static void delete_ErrorMessage(HandleRef self) => H.Delete(self);
  public static void ErrorMessage_level_set(HandleRef self, int value) => H.Self<ErrorMessage>(self).level = value;
  public static int ErrorMessage_level_get(HandleRef self) => H.Self<ErrorMessage>(self).level;
  public static void ErrorMessage_fileName_set(HandleRef self, string value) => H.Self<ErrorMessage>(self).fileName = value;
  public static string ErrorMessage_fileName_get(HandleRef self) => H.Self<ErrorMessage>(self).fileName;
  public static void ErrorMessage_line_set(HandleRef self, int value) => H.Self<ErrorMessage>(self).line = value;
  public static int ErrorMessage_line_get(HandleRef self) => H.Self<ErrorMessage>(self).line;
  public static void ErrorMessage_column_set(HandleRef self, int value) => H.Self<ErrorMessage>(self).column = value;
  public static int ErrorMessage_column_get(HandleRef self) => H.Self<ErrorMessage>(self).column;
  public static void ErrorMessage_tag_set(HandleRef self, string value) => H.Self<ErrorMessage>(self).tag = value;
  public static string ErrorMessage_tag_get(HandleRef self) => H.Self<ErrorMessage>(self).tag;
  public static void ErrorMessage_function_set(HandleRef self, string value) => H.Self<ErrorMessage>(self).function = value;
  public static string ErrorMessage_function_get(HandleRef self) => H.Self<ErrorMessage>(self).function;
  public static void ErrorMessage_message_set(HandleRef self, string value) => H.Self<ErrorMessage>(self).message = value;
  public static string ErrorMessage_message_get(HandleRef self) => H.Self<ErrorMessage>(self).message;
  public static IntPtr new_ErrorMessage() => H.Own(new ErrorMessage());
}

}
