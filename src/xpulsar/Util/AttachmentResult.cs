/*
 * Holds the outcome of an attachment operation: a success flag, a message with an optional
 * localized form, file and thumbnail paths, two record ids, and whether to show an error alert.
 */
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace xpulsar.Util
{
    public class AttachmentResult
    {
        private string _messageLocalized;

        public bool WasSuccessful { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Reads fall back to Message while the localized text is null or empty. Setting only
        /// Message therefore makes both properties return it.
        /// </summary>
        public string MessageLocalized
        {
            get
            {
                if (string.IsNullOrEmpty(_messageLocalized) && !string.IsNullOrEmpty(Message))
                {
                    return Message; // no translation for this string, default to entrant value
                }
                return _messageLocalized;
            }
            set
            {
                _messageLocalized = value;
            }
        }
        public string FilePath { get; set; }
        public string ThumbPath { get; set; }
        public string AttachmentId { get; set; }
        public string ContentVersionId { get; set; }

        /// <summary>
        /// Display a pop-up alert
        /// </summary>
        public bool ShowErrorAlert { get; set; }

        /// <summary>
        /// New results show the alert by default, so callers must set ShowErrorAlert to false to
        /// suppress it.
        /// </summary>
        public AttachmentResult()
        {
            ShowErrorAlert = true;
        }
    }
}
