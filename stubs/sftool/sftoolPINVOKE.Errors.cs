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
  public static void ErrorContainer_pushMessage__SWIG_0(HandleRef self, string fileName, int line, string function, int level, string format) => H.Self<ErrorContainer>(self).Push(fileName, line, function, level, format);
  public static void ErrorContainer_pushMessage__SWIG_1(HandleRef self, string tag, int line, int column, int level, string format) => H.Self<ErrorContainer>(self).Push(tag, line, "", level, format);
  public static void ErrorContainer_concatMessages(HandleRef self, HandleRef ec) => H.Self<ErrorContainer>(self).messages.AddRange(H.Copy(H.Self<ErrorContainer>(ec).messages));
  public static string ErrorContainer_getFormattedMessages(HandleRef self) => H.Self<ErrorContainer>(self).Formatted();
  public static string ErrorContainer_getAlertMessage__SWIG_0(HandleRef self, string sfAlertTitle, string otherTitle, out string alertTitle) { ErrorContainer ec = H.Self<ErrorContainer>(self); alertTitle = ec.sfError.Length > 0 ? sfAlertTitle : otherTitle; return ec.AlertMessage(); }
  public static string ErrorContainer_getAlertMessage__SWIG_1(HandleRef self) => H.Self<ErrorContainer>(self).AlertMessage();
  public static string ErrorContainer_getRootCauseMessage(HandleRef self) { List<ErrorMessage> m = H.Self<ErrorContainer>(self).messages; return m.Count > 0 ? m[0].message : ""; }
  public static void ErrorContainer_setSfError(HandleRef self, string arg1) => H.Self<ErrorContainer>(self).sfError = arg1 ?? "";
  public static void ErrorContainer_setSfErrorDescription(HandleRef self, string arg1) => H.Self<ErrorContainer>(self).sfErrorDescription = arg1 ?? "";
  public static string ErrorContainer_getSfError(HandleRef self) => H.Self<ErrorContainer>(self).sfError;
  public static string ErrorContainer_getSfErrorDescription(HandleRef self) => H.Self<ErrorContainer>(self).sfErrorDescription;
  public static void ErrorContainer_clear(HandleRef self) => H.Self<ErrorContainer>(self).Clear();
  public static void ErrorContainer_print(HandleRef self) => Logger.Write(Logger.LOG_INFO, H.Self<ErrorContainer>(self).Formatted());
  public static void ErrorContainer_loadMessages(HandleRef self, HandleRef list) { foreach (ErrorMessage m in H.Self<ErrorContainer>(self).messages) H.Self<List<string>>(list).Add(m.message); }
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
