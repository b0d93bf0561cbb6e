/*
 * Immutable event data for an error popup: title, message, OK-button text and the action to run on
 * OK, all set once in the constructor.
 */
using System;

namespace xpulsar
{
    public class ErrorPopupEventsArgs : EventArgs
    {
        public ErrorPopupEventsArgs(string title, string message, string okText, Action okAction)
        {
            Title = title;
            Message = message;
            OkText = okText;
            OkAction = okAction;
        }
        public string Title { get; }
        public string Message { get; }
        public string OkText { get; }
        public Action OkAction { get; }
    }
}
