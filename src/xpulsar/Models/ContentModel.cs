using System;
using System.Collections.Generic;
using System.ComponentModel;
using Plugin.Media.Abstractions;

namespace xpulsar.Models
{
    public class ContentModel : INotifyPropertyChanged
    {
        // [2020-05-14] for managing counter in sfAttachment filenames, adding the Landeto App start session token per user to make filename consistent for bulk sync
        long sessionTimestamp = App.currentSession.sessionDetails.LastLoginEpochSeconds;
        /// <summary>
        /// Shared by every instance, so the count runs across all attachments created in the same
        /// login session rather than per record.
        /// </summary>
        static Dictionary<long, int> _fileCounter; // for usage, use fileCounter below so that it always instantiate this dictionary and session timestamp key if there is no value
        Dictionary<long, int> fileCounter
        {
            // The key is created here because sessionTimestamp is read per instance, and a new
            // session needs its own counter starting at 0.
            get
            {
                //instantiate this dictionary if not already
                if (_fileCounter == null)
                {
                    _fileCounter = new Dictionary<long, int>();
                }
                // add this session timestamp in the above if there is no value yet
                if (!_fileCounter.ContainsKey(sessionTimestamp))
                {
                    _fileCounter[sessionTimestamp] = 0;  //initialize counter for file naming convention
                }
                return _fileCounter;
            }
        }

        #region Constructors
        public ContentModel(ContentParentModel p = null)
        {
            _Id = Hlp.GenerateUId();

            //check if template is set and default name is in place
            string defaultFilename = Setting.Instance.GetAttachmentDefaultFileNameForSObjectAndRecordTypeId(p?.ObjectType, p?.RecordTypeId);
            // Without a default name, Filename stays null and the counter is not advanced, so
            // numbered names have no gaps.
            if (!String.IsNullOrEmpty(defaultFilename))
            {
                // Incremented before use, so the first name in a session ends in _1. For example,
                // "Invoice" with timestamp 1589400000 gives "Invoice_1589400000_1", then
                // "Invoice_1589400000_2", before the setter validates them.
                fileCounter[sessionTimestamp]++;
                Filename = $"{defaultFilename}_{sessionTimestamp}_{fileCounter[sessionTimestamp]}"; // for easier identification of files, save the session timestamp and counter in the filename
            }
        }
        #endregion

        #region Properties
        string _Id;
        public event PropertyChangedEventHandler PropertyChanged;

        // Id
        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        // Title
        string _Title;
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }




        // Filename based on template (if any), made valid when set
        string _Filename;
        public string Filename
        {
            get
            {
                return _Filename;
            }
            set
            {
                _Filename = Hlp.GetValidFilename(value);
                OnPropertyChanged("Filename");
            }
        }
        // The actual file name being used by the MediaPickers to locate the file
        public  string StorageFilename
        {
           get
            {
                if (File == null) return null;
                else return System.IO.Path.GetFileNameWithoutExtension(File.Path);
            }
        }
        public  string Extension
        {
            get
            {
                if (File == null) return null;
                // The result includes the leading dot, e.g. ".jpg".
                return System.IO.Path.GetExtension(File.Path);
            }
        }

        // binary actual file
        public MediaFile File { get; set; }

        // Content type fro by extracting Mime type form extensions 
        string _ContentType;
        public string ContentType
        {
            get
            {
                // An explicitly set value wins. Setting null returns to the lookup from the
                // extension.
                if (_ContentType == null)
                {
                    if (Extension == null) return null; // windows workaround for IOEXception e.g. if picker has no file ext
                    return MimeTypes.MimeTypeMap.GetMimeType(Extension);
                }
                else
                    return _ContentType;
            }
            set
            {
                _ContentType = value;
            }
        }
        public string Base64 { get; set; }
        #endregion
        #region Helper Methods

        //Helper Method for PropertyChnaged
        void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
