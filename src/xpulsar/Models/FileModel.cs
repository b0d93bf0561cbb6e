/*
 * Turns one document row into read-only bindable properties. The constructor and updateModel both
 * copy every field out of the row's dictionary, with missing or null fields becoming empty
 * strings. They then derive the display title, the file name and the button mode, and raise one
 * change notice for all properties. ActionLabel and ActionLabelAutomationId are computed from the
 * stored values on each read, so they change only through updateModel.
 */
using System.Collections.Generic;
using Garnovia;
using xpulsar.Util;

namespace xpulsar.Models
{
    /// <summary>
    /// One row of the content library's Document table, bound to its FileLayout. The button mode
    /// follows the document's state: open when it is up to date, update when a newer version
    /// waits, otherwise install.
    /// </summary>
    public class FileModel : ObservableObject
    {
        public FileModel(SObjectData document)
        {
            updateModel(document);
        }

        public int Idx { get; private set; }
        public string Id { get; private set; }
        public string CrmId { get; private set; }
        public string FileType { get; private set; }
        public string Title { get; private set; }
        public string ServerTitle { get; private set; }
        public string Filename { get; private set; }
        public string ServerClientFileName { get; private set; }
        public string LocalClientFileName { get; private set; }
        public string ServerContentUrl { get; private set; }
        public string ServerWorkspaceName { get; private set; }
        public string LocalWorkspaceName { get; private set; }
        public string Keywords { get; private set; }
        public string Date { get; private set; }
        public string Size { get; private set; }
        public string Version { get; private set; }
        public docbutton_t DocButtonMode { get; private set; }

        public string ActionLabel
        {
            get
            {
                switch (DocButtonMode)
                {
                    case docbutton_t.DS_BUTTON_OPEN:
                        return Resources.AppResources.Open;
                    case docbutton_t.DS_BUTTON_UPDATE:
                        return Resources.AppResources.Update;
                    default:
                        return Resources.AppResources.DownloadUpdate;
                }
            }
        }

        /// <summary>
        /// FileType is never null here, because Field turns a missing value into an empty string. A
        /// type of "link" in any letter case selects the server title and anything else selects the
        /// server file name, e.g. "Button_DocAction:report.pdf".
        /// </summary>
        public string ActionLabelAutomationId => "Button_DocAction:" + (FileType.ToUpper() == "LINK" ? ServerTitle : ServerClientFileName);

        /// <summary>
        /// Reads every field again from the document row and tells the bindings.
        /// </summary>
        public void updateModel(SObjectData document)
        {
            Dictionary<string, string> fields = document.toDictionary();

            // int.TryParse leaves idx at 0 on a missing or non-numeric value, so such a row gets
            // Idx 0 instead of an exception.
            int.TryParse(Field(fields, sftool.DS_DOCUMENT_IDX), out var idx);
            Idx = idx;
            CrmId = Field(fields, sftool.DS_DOCUMENT_CRM_ID);
            Id = CrmId;
            FileType = Field(fields, sftool.DS_DOCUMENT_CONTENT_FILE_TYPE);
            ServerTitle = Field(fields, sftool.DS_DOCUMENT_SERVER_TITLE);
            var localTitle = Field(fields, sftool.DS_DOCUMENT_LOCAL_TITLE);
            // The server title wins, and the local title shows only when the server one is empty:
            // server "" and local "Notes" give "Notes".
            Title = string.IsNullOrEmpty(ServerTitle) ? localTitle : ServerTitle;
            ServerClientFileName = Field(fields, sftool.DS_DOCUMENT_SERVER_CLIENT_FILE_NAME);
            LocalClientFileName = Field(fields, sftool.DS_DOCUMENT_LOCAL_CLIENT_FILE_NAME);
            // This is the opposite order from the title: the local client file name is preferred,
            // and the server one fills in when it is empty.
            Filename = string.IsNullOrEmpty(LocalClientFileName) ? ServerClientFileName : LocalClientFileName;
            ServerContentUrl = Field(fields, sftool.DS_DOCUMENT_SERVER_CONTENT_URL);
            ServerWorkspaceName = Field(fields, sftool.DS_DOCUMENT_SERVER_WORKSPACE_NAME);
            LocalWorkspaceName = Field(fields, sftool.DS_DOCUMENT_LOCAL_WORKSPACE_NAME);
            Keywords = Field(fields, sftool.DS_DOCUMENT_SERVER_KEYWORDS);
            Date = Field(fields, sftool.DS_DOCUMENT_SERVER_LATEST_CONTENT_VERSION_DATE);
            Size = Field(fields, sftool.DS_DOCUMENT_SERVER_LATEST_VERSION_SIZE);
            Version = Field(fields, sftool.DS_DOCUMENT_SERVER_LATEST_VERSION);

            // A missing or unparsable state also becomes 0 and is cast like any other number.
            // Every value the switch does not list gets the install button.
            int.TryParse(Field(fields, sftool.DS_DOCUMENT_STATE), out var state);
            DocButtonMode = ButtonModeForState((docstate_t)state);

            // Empty name: every property may have changed.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Only the up-to-date state opens the document. The four states around an update, the
        /// failed one included, keep the update button, and every other state value installs.
        /// </summary>
        private static docbutton_t ButtonModeForState(docstate_t state)
        {
            switch (state)
            {
                case docstate_t.DS_STATE_UP_TO_DATE:
                    return docbutton_t.DS_BUTTON_OPEN;
                case docstate_t.DS_STATE_NEEDS_UPDATING:
                case docstate_t.DS_STATE_PRE_UPDATING:
                case docstate_t.DS_STATE_UPDATING:
                case docstate_t.DS_STATE_UPDATE_FAILED:
                    return docbutton_t.DS_BUTTON_UPDATE;
                default:
                    return docbutton_t.DS_BUTTON_INSTALL;
            }
        }

        private static string Field(Dictionary<string, string> fields, string name)
        {
            // A key held with a null value counts as missing, so no property set through this is
            // ever null.
            return fields.TryGetValue(name, out var value) && value != null ? value : string.Empty;
        }
    }
}
