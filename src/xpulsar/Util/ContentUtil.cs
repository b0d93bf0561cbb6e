/*
 * Collects the attachment sources the settings allow, turns a chosen source into a UI command, and
 * moves file content into and out of the local store. A service report upload reads a file, checks
 * its size, turns it into base64 and saves a new ServiceReport record through an
 * ObjectDetailPageViewModel in create mode. GetServiceReport, DownloadContentIfNecessary and the
 * two private download methods each return a result object that starts as a failure and is set to
 * success only when a file is known to exist on disk. CreateContentVersion and
 * UploadLinkedContentFileData create content records, and CreateContentThumbnail makes the
 * thumbnails that the download path reports back.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using xpulsar.Models;
using System.IO;
using System.Collections;
using System.Linq;
using xpulsar.Views.Controls;
using Garnovia;
using Xamarin.Forms.Internals;
using xpulsar.UIHelpers;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using xpulsar.OnlineStatus;

namespace xpulsar.Util
{
    /// <summary>
    /// Utility to manipulate static Content and Path info for a given object
    /// </summary>
    public static class ContentUtil
    {
        /// <summary>
        /// Source identifiers carried as the value of each option pair returned by
        /// GetSupportedAttachmentOptions, so callers can branch on a fixed string rather than on
        /// display text.
        /// </summary>
        public static readonly string ATTACHMENT_SOURCE_CAMERA = "Attachment: Camera";
        public static readonly string ATTACHMENT_SOURCE_PHOTO_LIBRARY = "Attachment: Photo Library";
        public static readonly string ATTACHMENT_SOURCE_OTHER_FILE = "Attachment: Other File";

        /// <summary>
        /// Localized display labels used as the key of each option pair; as static readonly fields
        /// they are read from the resources once, when the class is first used.
        /// </summary>
        public static readonly string ATTACHMENT_SOURCE_CAMERA_LABEL = Resources.AppResources.Camera;
        public static readonly string ATTACHMENT_SOURCE_PHOTO_LIBRARY_LABEL = Resources.AppResources.PhotoLibrary;
        public static readonly string ATTACHMENT_SOURCE_OTHER_FILE_LABEL = Resources.AppResources.ChooseFilesFromDevice;
        /// <summary>
        /// Keys looked for in the set returned by Setting.Instance.GetAttachmentCreateOptions; only
        /// options whose key is present are offered.
        /// </summary>
        public static readonly string ATTACH_OPTION_CAMERA = "camera";
        public static readonly string ATTACH_OPTION_PHOTOLIBRARY = "photo_library";
        public static readonly string ATTACH_OPTION_FILESYSTEM = "file_system";

        public const int kMaxAttachmentSide = 1024;
        /// <summary>
        /// Lower and upper bounds used by CreateContentThumbnail to clamp the thumbnail side
        /// setting, in pixels.
        /// </summary>
        public const int kAttachmentThumbnailSideMinimum = 32;
        public const int kAttachmentThumbnailSideDefault = 50;
        public const int kAttachmentThumbnailSideMaximum = 512;
        /// <summary>
        /// Used as a count of megabytes: 38 * 1024 * 1024 gives a limit of 39,845,888, checked
        /// against a stream length in UploadFileAsServiceReport and against a base64 string length
        /// in UploadLinkedContentFileData.
        /// </summary>
        public const int kContentSizeLimit = 38; // https://help.salesforce.com/articleView?id=messaging_file_size_limit.htm&type=5

        /// <summary>
        /// Builds the list in a fixed order (camera, photo library, file system), each pair holding
        /// a localized label and a source identifier. If the settings set is empty, the list comes
        /// back empty.
        /// </summary>
        public static async Task<List<KeyValuePair<string,string>>> GetSupportedAttachmentOptions()
        {
            HashSet<string> attachCreateOptions = Setting.Instance.GetAttachmentCreateOptions();

            var supportedOptions = new List<KeyValuePair<string,string>>();

            if (attachCreateOptions.Contains(ATTACH_OPTION_CAMERA))
            {
                // The camera is offered only when the setting lists it and Camera.InitCamera
                // reports success, so a device without a usable camera gets no camera entry.
                var supported = await Camera.InitCamera();
                if (supported)
                {
                    var option = new KeyValuePair<string,string>(ATTACHMENT_SOURCE_CAMERA_LABEL, ATTACHMENT_SOURCE_CAMERA);
                    supportedOptions.Add(option);
                }
            }
          
            // https://github.com/jamesmontemagno/MediaPlugin
            if (attachCreateOptions.Contains(ATTACH_OPTION_PHOTOLIBRARY))
            {
                // Unlike the camera, the photo library and file system entries have no runtime
                // probe; they are added whenever the setting lists them.
                bool supported = true;
                if (supported)
                {
                    var option = new KeyValuePair<string, string>(ATTACHMENT_SOURCE_PHOTO_LIBRARY_LABEL, ATTACHMENT_SOURCE_PHOTO_LIBRARY);
                    supportedOptions.Add(option);
                }
            }

            if (attachCreateOptions.Contains(ATTACH_OPTION_FILESYSTEM))
            {
                bool supported = true;
                if (supported)
                {
                    var option = new KeyValuePair<string, string>(ATTACHMENT_SOURCE_OTHER_FILE_LABEL, ATTACHMENT_SOURCE_OTHER_FILE);
                    supportedOptions.Add(option);
                }
            }

            return supportedOptions;
        }


        /// <summary>
        /// Replaces the attachment's file with a scaled copy when the image is larger than
        /// maxSidePixels on a side. Returns without change for a null attachment, a null file or a
        /// limit of zero or less.
        /// </summary>
        public static async Task ScaleAttachmentImageFileAsNeeded(AttachmentModel a, int maxSidePixels)
        {
            if (a==null || a.File==null || maxSidePixels <=0)
            {
                return;
            }
            var fileService = Xamarin.Forms.DependencyService.Get<IFileService>();
            var file = await fileService.GetFileFromPathAsync(a.File.Path);
            // When ShrinkImageIfNeeded returns null, nothing is written and the attachment keeps
            // its original file.
            byte[] imageContent = await ImageUtil.ShrinkImageIfNeeded(file, maxSidePixels);
            if (imageContent != null)
            {
                var scaledFileDir = await FileUtil.GetAttachmentStagingFolder();
                string name = System.IO.Path.GetFileName(a.File.Path);
                // The scaled copy keeps the original file name in the attachment staging folder,
                // replacing any file already there with that name.
                var scaledFile = await scaledFileDir.CreateFileAsync(name, CollisionOption.ReplaceExisting);
                await scaledFile.WriteAllDataAsync(imageContent);
                // The new MediaFile's stream factory opens the staged copy synchronously each time
                // it is called, so later readers get the scaled bytes rather than the original.
                a.File = new MediaFile(scaledFile.path, ()=>scaledFile.OpenAsync().Result, null);
            }
        }

        /// <summary>
        /// This and the next two methods pass straight through to the matching AttachmentUtil
        /// method with the same arguments.
        /// </summary>
        public static Task SelectFromPhotoLibrary(PopupLayout PopupList, string parentObjectId, AttachmentParentModel p = null)
        {
            return AttachmentUtil.SelectFromPhotoLibrary(PopupList, parentObjectId, p);
        }

        public static Task TakePhotoFromCamera(PopupLayout PopupList, string parentObjectId, AttachmentParentModel p = null)
        {
            return AttachmentUtil.TakePhotoFromCamera(PopupList, parentObjectId, p);
        }

        public static Task SelectFromFileSystem(PopupLayout PopupList, string parentObjectId, AttachmentParentModel p = null)
        {
            return AttachmentUtil.SelectFromFileSystem(PopupList, parentObjectId, p);
        }

        /// <summary>
        /// Maps a source identifier to a Command that runs the matching AttachmentUtil action; the
        /// comparison is against the AttachmentUtil source constants.
        /// </summary>
        public static Command GetCommandForAttachOption(
            string attachOption, PopupLayout PopupList, 
            string parentObjectId, string parentObjectType, string parentRecordTypeId=null)
        {
            // One parent model is built here and captured by the command, so every execution of
            // the command reuses this same instance.
            var p = new AttachmentParentModel(parentObjectId, parentObjectType, parentRecordTypeId);
            Command c = null;
            
            if (attachOption == AttachmentUtil.ATTACHMENT_SOURCE_PHOTO_LIBRARY)
            {
                c = new Command(async () =>
                { await AttachmentUtil.SelectFromPhotoLibrary(PopupList,
                    parentObjectId, p);});
            }
            else if (attachOption == AttachmentUtil.ATTACHMENT_SOURCE_CAMERA)
            {
                c = new Command(async () =>
                { await AttachmentUtil.TakePhotoFromCamera(PopupList, 
                    parentObjectId, p);});
            }
            else if (attachOption == AttachmentUtil.ATTACHMENT_SOURCE_OTHER_FILE)
            {
                c = new Command(async () =>
                { await AttachmentUtil.SelectFromFileSystem(PopupList,
                    parentObjectId, p);});
            }
            
            // Stays null when attachOption matches none of the three sources, so callers must
            // handle a null command.
            return c;
        }


        /// <summary>
        /// Uploads a file as a ServiceReport and reports the outcome in a ServiceReportResult with
        /// both plain and localized messages. A blank path fails at once; otherwise the work runs
        /// on a thread-pool task and ends in UploadServiceReportFileData.
        /// </summary>
        public static async Task<ServiceReportResult> UploadFileAsServiceReport(string parentId, string templateId, string filenameOrPath, ContentModel m = null)
        {
            if (string.IsNullOrWhiteSpace(filenameOrPath))
            {
                string message = "Invalid file name or path.";
                string messageLocalized = Resources.AppResources.AttachmentUtil_UploadFileAsAttachment_Invalid_file_name_or_path_;
                return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized};
            }

            // With no model supplied, a model is built from the path and the name becomes just the
            // file name; with a model supplied, the whole filenameOrPath string is used as the
            // name.
            string documentName = filenameOrPath;
            if (m == null)
            {
                m = new ContentModel(null) { File = new MediaFile(filenameOrPath, null) };
                documentName = Path.GetFileName(filenameOrPath);
            }

            // Opening, sizing and encoding the file all run inside Task.Run, so the caller's
            // thread does not wait on the file reads.
            var r = await Task.Run<ServiceReportResult>(async () =>
            {
                if (m.File == null)
                {
                    return new ServiceReportResult() { WasSuccessful = false, Message = Resources.AppResources.AttachmentUtil_UploadFileAsAttachment_You_did_not_select_a_file_ };
                }
                else
                {
                    Stream s;
                    // Any exception while opening is reported as an access failure, while a null
                    // stream is reported as a failure to open the file.
                    try
                    {
                        s = await FileUtil.GetFileStreamFromPathAsync(m.File.Path);
                        if (s == null)
                        {
                            string message = "Pulsar cannot open the file.";
                            string messageLocalized = Resources.AppResources.AttachmentUtil_GetBase64FromAttachmentModel_Pulsar_cannot_open_the_file_;
                            return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized};
                        }
                    }
                    catch (Exception)
                    {
                        string message = "Pulsar does not have access to this file.";
                        string messageLocalized = Resources.AppResources.AttachmentUtil_GetBase64FromAttachmentModel_Pulsar_does_not_have_access_to_this_file_;
                        return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized};
                    }
                    
                    // The limit is kContentSizeLimit megabytes of raw bytes: a 40 MB file is
                    // 41,943,040 bytes, above 39,845,888, and is rejected with a size of 40 in the
                    // message.
                    if (s.Length > (kContentSizeLimit*1024*1024))
                    {
                        double numMb = s.Length / 1024.0 / 1024.0;
                        int fileSizeLimit = kContentSizeLimit;

                        string message = $"The file you have selected is too large ({numMb:0.#} Mb). Please restrict" +
                            $" your attachments to {fileSizeLimit} MB or less.";
                        string messageLocalized = String.Format(Resources.AppResources.AttachmentUtil_GetBase64FromAttachmentModel_The_file_you_have_selected_is_too_large, Math.Round(numMb, 2), fileSizeLimit);
                        return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
                    }

                    // Tries up to five reads: each empty result waits 500 ms and counts attempt
                    // down from 4, reopening the file while attempt is still 0 or more, because
                    // GetBase64StringFromStream disposes the stream it reads. If all five come
                    // back empty, b64 is empty and UploadServiceReportFileData rejects it as
                    // missing file data.
                    int attempt = 4;
                    string b64;
                    do
                    {
                        b64 = GetBase64StringFromStream(s);
                        if (!string.IsNullOrEmpty(b64))
                            break;
                        await Task.Delay(500);
                        attempt--;
                        if (attempt >= 0)
                            s = await FileUtil.GetFileStreamFromPathAsync(m.File.Path);
                    } while (attempt >= 0);

                    var path = m.File.Path;
                    // The model's content type is passed through; for a model built from the path
                    // above it is whatever the ContentModel constructor leaves there.
                    var r = await UploadServiceReportFileData(
                        parentId, templateId, documentName, path, b64, m.ContentType);

                    return r;
                }
            });
            return r;
        }

        /// <summary>
        /// Validates every input, then creates a ServiceReport record by saving an
        /// ObjectDetailPageViewModel in create mode. Checks run in order (parent, template, name,
        /// path, body) and the first failure is returned with its field named in the message.
        /// </summary>
        public static async Task<ServiceReportResult> UploadServiceReportFileData(string parentId, string templateId, string documentName, string filePath, string base64Body, string contentType = null)
        {
            if (string.IsNullOrWhiteSpace(parentId))
            {
                var field = "ParentId";
                var message = "Invalid input: " + field + " field is missing.";
                var messageLocalized = string.Format(Resources.AppResources.AttachmentUtil_UploadAttachmentFileData_Invalid_input___0__field_is_missing_, field);
                return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }
            // Only null is rejected for the template id, so an empty string passes this check.
            if (templateId == null)
            {
                var field = "TemplateId";
                var message = "Invalid input: " + field + " field is missing.";
                var messageLocalized = string.Format(Resources.AppResources.AttachmentUtil_UploadAttachmentFileData_Invalid_input___0__field_is_missing_, field);
                return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }
            if (string.IsNullOrWhiteSpace(documentName))
            {
                var message = "Invalid input: Document name is missing, please enter an appropriate name.";
                var messageLocalized = Resources.AppResources.ContentUtil_UploadServiceReportFileData_Invalid_input__Document_name_is_missing;
                return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }
            if (string.IsNullOrWhiteSpace(filePath))
            {
                var message = "Invalid input: File path is missing, please enter an appropriate path.";
                var messageLocalized = Resources.AppResources.ContentUtil_UploadServiceReportFileData_Invalid_input__File_path_is_missing;
                return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }
            if (string.IsNullOrWhiteSpace(base64Body))
            {
                var message = "Invalid input: File data is missing, please try to attach/upload again.";
                var messageLocalized = Resources.AppResources.AttachmentUtil_UploadAttachmentFileData_Invalid_input__File_data_is_missing;
                return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }

            // The record's DocumentName comes from the file name part of filePath; documentName is
            // only required to be non-blank.
            var docName = Path.GetFileName(filePath);
            var pathSelectors = new Dictionary<string, string>();
            pathSelectors["ParentId"] = parentId;
            pathSelectors["Template"] = templateId;
            pathSelectors["DocumentName"] = docName;
            pathSelectors["DocumentBody"] = base64Body;
            pathSelectors["DocumentContentType"] = contentType ?? "";

            // The fields go in as path selectors, and a missing content type is stored as an empty
            // string rather than left out.
            var detailPVM = new ObjectDetailPageViewModel("ServiceReport", null, null, SFLayoutMode.LayoutModeCreate, pathSelectors);
            bool success = await detailPVM.SaveButtonPressedAsync(true);
            string reportId = detailPVM.SObjectId;

            // A save counts only when the view model reports success and also yields a non-empty
            // record id, which is returned in ReportId.
            if (success && reportId?.Length > 0)
            {
                var message = "Service Report saved.";
                var messageLocalized = Resources.AppResources.ContentUtil_UploadServiceReportFileData_Service_Report_saved_;
                return new ServiceReportResult() { WasSuccessful = true, Message = message, MessageLocalized = messageLocalized, ReportId = reportId };
            }
            else
            {
                var message = "An error occurred while saving your service report to the database. Please try again.";
                var messageLocalized = Resources.AppResources.ContentUtil_UploadServiceReportFileData_An_error_occurred_while_saving_your_service_report_to_the_database;
                return new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized};
            }


        }


        /// <summary>
        /// Opens a service report's PDF. Reports saved locally (Garnovia id) are rebuilt from the
        /// DocumentBody stored on the report; server reports go through DownloadContentIfNecessary.
        /// The result starts as a failure with a generic message, and every early return keeps that
        /// message.
        /// </summary>
        public static async Task<ServiceReportResult> GetServiceReport(string serviceReportId)
        {
            string message = "An error occurred while attempting to open your service report.";
            string messageLocalized = Resources.AppResources.ContentUtil_GetServiceReport_An_error_occurred_while_attempting_to_open_your_service_report_;
            var srr = new ServiceReportResult() { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };

            if (string.IsNullOrEmpty(serviceReportId))
            {
                log.Error("GetServiceReport: missing service report id");
                return srr;
            }

            // The content version id is read from a field on the report record itself; without it
            // there is nothing to open.
            var cvdocIdField = "ContentVersionDocumentId";
            String contentVersionId = SFObjectDataUtil.GetStringFromObject(serviceReportId, cvdocIdField);
            if (string.IsNullOrEmpty(contentVersionId))
            {
                log.Error("GetServiceReport: missing content version id");
                return srr;
            }
            // Normalized to 18 characters before isGarnoviaId and later lookups, which compare full
            // ids.
            contentVersionId = SFDCUtil.convert15CharTo18CharId(contentVersionId);

            String base64String = null;
            // For ids that sftool.isGarnoviaId accepts, the PDF bytes come from the report's own
            // DocumentBody field rather than from a content record.
            bool localContent = sftool.isGarnoviaId(contentVersionId);
            if (localContent)
            {
                base64String = SFObjectDataUtil.GetStringFromObject(serviceReportId, "DocumentBody");
            }
            // A local report with no stored body cannot be shown, so it fails here before any file
            // work.
            if (localContent && string.IsNullOrEmpty(base64String))
            {
                log.Error("GetServiceReport: missing base64 content for offline presentation");
                return srr;
            }

            String contentDocumentId = null;
            // For server reports the content document id must resolve, or the method fails here,
            // even though the later download is keyed by the version id.
            if (!localContent)
            {
                contentDocumentId = SFObjectDataUtil.GetStringFromObject(contentVersionId, "ContentDocumentId");
                contentDocumentId = SFDCUtil.convert15CharTo18CharId(contentDocumentId);
                if (string.IsNullOrEmpty(contentDocumentId))
                {
                    log.Error("GetServiceReport: missing content document id");
                    return srr;
                }
            }

            // base64String is filled only for local content, so this branch handles local reports
            // and every server report goes to the download path below.
            if (!string.IsNullOrEmpty(base64String))
            {
                // xml/conductor path
                String contentFilePath = null;
                if (localContent)
                {
                    // The file is named after the version id with a .pdf suffix in the content
                    // staging folder, so opening the same report again finds the same file.
                    String tempFilename = contentVersionId + ".pdf";
                    var tmpDir = await FileUtil.GetContentStagingFolder();
                    contentFilePath = tmpDir.path + FileUtil.PATH_SEP + tempFilename;
                }
                else
                {
                    var sfsub = App.currentSession.SfSub;
                    ErrorContainer ec = new ErrorContainer();
                    DbResult_t dbr = (DbResult_t)sfsub.getContentDocumentPath(ec, contentDocumentId, out contentFilePath);
                    if (dbr != DbResult_t.DB_RESULT_OK)
                    {
                        log.Error($"GetServiceReport: failed to get content document path ({dbr})");
                        return srr;
                    }
                }
                
                srr.FilePath = contentFilePath;
                
                var fileService = Xamarin.Forms.DependencyService.Get<IFileService>();
                // An existing file on disk is used as is; the stored body is decoded only when the
                // file is missing.
                var contentFile = await fileService.GetFileFromPathAsync(contentFilePath);
                if (contentFile != null)
                {
                    // content available, do nothing, show pdf
                    srr.WasSuccessful = true;
                }
                else
                {
                    // content not available, try from stored data, available once after download (network or time based)
                    var cfile = null as IPulsarFile;
                    try
                    {
                        // A malformed body makes FromBase64String throw; the catch only logs it,
                        // cfile stays null and the result stays a failure.
                        byte[] favicon = Convert.FromBase64String(base64String);
                        MemoryStream tumb = new MemoryStream(favicon);
                        cfile = await FileUtil.CreateFileFromPathAsync(contentFilePath, CollisionOption.ReplaceExisting, tumb);
                    }
                    catch (Exception e)
                    {
                        log.Debug("service report not created from stored data:  " + e.Message);
                    }

                    srr.WasSuccessful = cfile != null;
                }

                // On success the generic error text is cleared so callers do not show it alongside
                // the opened file.
                if (srr.WasSuccessful)
                {
                    srr.Message = null;
                    srr.MessageLocalized = null;
                }
            }
            else
            {
                // pdf path
                var cr = await DownloadContentIfNecessary(contentVersionId); 
                // Only the plain message is copied from the download result; MessageLocalized
                // keeps the generic text set at the top of the method.
                srr.WasSuccessful = cr.WasSuccessful;
                srr.FilePath = cr.FilePath;
                srr.Message = cr.Message;
                srr.Title = cr.Title;
            }

            return srr;
        }


        /// <summary>
        /// Creates a ContentVersion record from the model's base64 data, title and file name. For
        /// ids that sftool.isGarnoviaId accepts, it also copies the model's file into the content
        /// staging folder under m.Filename.
        /// </summary>
        public static async Task<ContentResult> CreateContentVersion(ContentModel m)
        {
            var pathSelectors = new Dictionary<string, string>();
            pathSelectors["VersionData"] = m.Base64;
            pathSelectors["GarnoviaDownloadNeeded"] = "FALSE";
            pathSelectors["Title"] = m.Title;
            pathSelectors["PathOnClient"] = m.Filename;
            pathSelectors["Origin"] = "C";
            pathSelectors["FileExtension"] = Path.GetExtension(m.Filename);
            pathSelectors["IsLatest"] = "TRUE";
            // Created and modified dates share one timestamp taken from the local clock and
            // formatted by DateUtil.
            var now = DateUtil.getSalesforceDateTimeGMTFromDate(DateTime.Now);
            pathSelectors["CreatedDate"] = now;
            pathSelectors["LastModifiedDate"] = now;

            var detailPVM = new ObjectDetailPageViewModel("ContentVersion", null, null, SFLayoutMode.LayoutModeCreate, pathSelectors);
            var cr = new ContentResult() { WasSuccessful = false };
            cr.WasSuccessful = await detailPVM.SaveButtonPressedAsync(true);
            // Failure is reported when the save returns false or the new id is an empty string;
            // the error message names the object type.
            if (cr.WasSuccessful == false || detailPVM.SObjectId?.Length == 0)
            {
                var objectName = "ContentVersion";
                var message = "Failed to create " + objectName;
                var messageLocalized = String.Format(Resources.AppResources.ContentUtil_CreateContentVersion_Failed_to_create__0_, objectName);
                cr.Message = message;
                cr.MessageLocalized = messageLocalized;
                return cr;
            }
            cr.ContentVersionId = detailPVM.SObjectId;

            // update offline content file to write in offline SOUP with returned 18-char id from db
            if (sftool.isGarnoviaId(cr.ContentVersionId) == false)
            {
                return cr; // (online save)
            }

            // Reads the model's file and writes its bytes to the staging folder, replacing any
            // file already there with the same name.
            var fileService = Xamarin.Forms.DependencyService.Get<IFileService>();
            var file = await fileService.GetFileFromPathAsync(m.File.Path);
            byte[] data = await file.ReadAllDataAsync();
            if (data != null)
            {
                var customDir = await FileUtil.GetContentStagingFolder();
                var customFile = await customDir.CreateFileAsync(m.Filename, CollisionOption.ReplaceExisting);
                await customFile.WriteAllDataAsync(data);
                // WasSuccessful is already true from the save, so a null read leaves the result
                // successful without a staged copy.
                cr.WasSuccessful = true;
            }

            return cr;
        }

        /// <summary>
        /// Links content to a record through the session's sfsub, synchronously. Fails quietly,
        /// returning a failure result with no message, when the content objects are missing or the
        /// link id, file name or valid base64 data is missing.
        /// </summary>
        public static ContentResult UploadLinkedContentFileData(SObjectContentModel model)
        {
            ContentResult result = new ContentResult() { WasSuccessful = false };

            var hasContentObjects = HasContentDocumentObjects();
            var haveLinkId = !string.IsNullOrEmpty(model.linkedEntityId);
            var haveFilename = !string.IsNullOrEmpty(model.fileName);
            // The data must be non-empty and pass StringExtension.IsBase64String before anything
            // else is tried.
            var haveBase64 = !string.IsNullOrEmpty(model.base64) && StringExtension.IsBase64String(model.base64);
            var valid = hasContentObjects && haveLinkId && haveFilename && haveBase64;
            if (!valid)
            {
                return result;
            }

            const int MB_SIZE = 1024 * 1024;
            var inMb = kContentSizeLimit;
            // maxFileSize is 38 * 1,048,576 = 39,845,888, compared with the length of the base64
            // string.
            var maxFileSize = inMb * MB_SIZE;

            string now = DateUtil.getSalesforceDateTimeGMTFromDate(DateTime.Now);

            var pathSelectors = new Dictionary<string, string>();
            pathSelectors["ContentDocumentId"] = model.contentDocumentId;
            pathSelectors["LinkedEntityId"] = model.linkedEntityId;
            pathSelectors["SystemModstamp"] = now;
            pathSelectors["ShareType"] = "V";
            pathSelectors["Visibility"] = "AllUsers";

            // The view model is built only to run BeforeSave validation on the link fields; the
            // record itself is created by createLinkedContentDocument further down.
            var detailPVM = new ObjectDetailPageViewModel("ContentDocumentLink", null, null, SFLayoutMode.LayoutModeCreate, pathSelectors);
            var valid2 = detailPVM.ObjectValidator.Validate(ValidationAction.BeforeSave, null).Result;
            if (valid2 == false)
            {
                log.Info("beforeSave validation failed for ContentDocumentLink (File)");
                result.ShowErrorAlert = false;  // validation messages already shown in UI
                return result;
            }

            // The size check runs after validation; a 40,000,000-character string gives 38.1 in
            // the plain message and 38.15 in the localized one.
            if (model.base64.Length > maxFileSize)
            {
                var numMb = model.base64.Length / 1024.0 /1024.0;

                result.Message = $"The file you have selected is too large ({numMb:0.#} Mb). Please restrict" +
                    $" your attachments to {inMb} MB or less.";
                result.MessageLocalized = String.Format(Resources.AppResources.AttachmentUtil_GetBase64FromAttachmentModel_The_file_you_have_selected_is_too_large, Math.Round(numMb, 2), inMb);

                return result;
            }

            var sfsub = App.currentSession.SfSub;
            ErrorContainer ec = new ErrorContainer();
            // The whole model goes to the sfsub call; the result copies the document and version
            // ids back from the model whatever the outcome.
            DbResult_t dbr = (DbResult_t)sfsub.createLinkedContentDocument(ec, model);

            result.WasSuccessful = dbr == DbResult_t.DB_RESULT_OK;
            result.ContentDocumentId = model.contentDocumentId;
            result.ContentVersionId = model.contentVersionId;

            return result;
        }

        /// <summary>
        /// Warns user if Storage permission has not been granted.
        /// </summary>
        public static async Task<bool> CheckStoragePermissionAndWarn()
        {
            // Asks for the Storage permission status; any status other than Granted logs an error,
            // shows an alert and returns false.
            Dictionary<Permission, PermissionStatus> rp =
                await AppUtil.CheckAppPermissions(new List<Permission> { Permission.Storage });
            PermissionStatus r = PermissionStatus.Unknown;
            rp.TryGetValue(Permission.Storage, out r);
            if (r != PermissionStatus.Granted)
            {
                log.Error("Attempt to access storage with no permissions!");

                await ErrorUtil.ShowAlertAsync(Resources.AppResources.Alert_Title_Error, Resources.AppResources.AttachmentUtil_CheckStoragePermissionAndWarn_Pulsar_has_not_been_granted_access_for_this_feature);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Makes sure the content staging folder exists, for example before downloads write into
        /// it; a null folder is only logged, and nothing is thrown or returned.
        /// </summary>
        public static async Task InitContentStagingDirectory()
        {
            var stagingDir = await FileUtil.GetContentStagingFolder();
            if (stagingDir == null)
            {
                log.Error("Failed to create tmp content directory");
            }
        }

        /// <summary>
        /// Entry point for opening content by id: the id is widened to 18 characters, its object
        /// type is looked up, and the work is passed to the document or version path. Empty ids,
        /// unknown types and other object types all return the initial failure result.
        /// </summary>
        public static async Task<ContentResult> DownloadContentIfNecessary(string contentId)
        {
            ContentResult cr = new ContentResult() { WasSuccessful = false };

            if (string.IsNullOrEmpty(contentId))
            {
                return cr;
            }

            contentId = SFDCUtil.convert15CharTo18CharId(contentId);
            // A null type means the id's object type is not known here, which ends the call with a
            // failure.
            var typeString = SFObjectInfo.SObjectTypeForId(contentId);
            if (typeString == null)
            {
                return cr;
            }

            if (typeString == "ContentDocument")
            {
                cr = await DownloadContentByDocumentId(contentId, cr);
            }
            else if (typeString == "ContentVersion")
            {
                cr = await DownloadContentByVersionId(contentId, cr);
            }
            else
            {
                log.Error("downloadContentIfNecessary: object type (" + typeString + ") unsupported");
            }

            return cr;
        }

        /// <summary>
        ///   Note: ContentVersion Visibility is true for record owner. false for admin.
        /// </summary>
        private static async Task<ContentResult> DownloadContentByVersionId(string contentVersionId, ContentResult cr)
        {
            // Finds the document for a version, first from the version's own ContentDocumentId
            // field, then by a query on LatestPublishedVersionId.
            string contentDocumentId = SFObjectDataUtil.GetStringFromObject(contentVersionId, "ContentDocumentId");
            if (string.IsNullOrEmpty(contentDocumentId))
            {
                // Single quotes are stripped so the id cannot end the quoted string literal in the
                // query early.
                var safeVersionId = contentVersionId?.Replace("'", string.Empty);
                var query = "Select Id FROM ContentDocument WHERE LatestPublishedVersionId='" + safeVersionId + "'";
                var result = await SFObjectDataUtil.SObjectListForQuery(query);
                if (result.Count > 0)
                {
                    result[0].getField("Id", out contentDocumentId);
                }
            }
            // The version id is set before the hand-off, so the document path does not look it up
            // again; an unresolved document id makes that path return this result unchanged, as a
            // failure.
            cr.ContentVersionId = contentVersionId;

            return await DownloadContentByDocumentId(contentDocumentId, cr);
        }

        /// <summary>
        ///     Note: ContentDocument Visibility is false for record owner. true for admin. (not cross-platform toggle)
        /// </summary>
        private static async Task<ContentResult> DownloadContentByDocumentId(string contentDocumentId, ContentResult cr)
        {
            // Makes a content file available on disk and fills the result with its path, title and
            // thumbnail path. It refreshes from the server when CanDownloadDocuments allows, falls
            // back to stored base64 data, and finally downloads the version data. Everything runs
            // in Task.Run and mutates the cr passed in.
            var r = await Task.Run<ContentResult>(async () =>
            {
                var sfsub = App.currentSession.SfSub;

                if (string.IsNullOrEmpty(contentDocumentId))
                {
                    return cr;
                }

                // try to refresh latest version of file from server before returning it (if connectivity)
                ErrorContainer ec = new ErrorContainer();
                bool canDownloadDocuments = CanDownloadDocuments();
                if (canDownloadDocuments)
                {
                    // A failed refresh is only logged, so content already on the device can still
                    // be shown.
                    var dbr = (DbResult_t)sfsub.refreshContentFile(ec, contentDocumentId);
                    if (dbr != DbResult_t.DB_RESULT_OK)
                    {
                        log.Error($"downloadContentByDocumentId: failed to refresh content file({contentDocumentId},{dbr})");
                        // fall through to try to present any content data that already exists
                    }
                }

                // get info from server if available, falling back to stored data
                DbResult_t dbr2 = (DbResult_t)sfsub.getContentDocumentInfo(ec, contentDocumentId,
                    out string contentFilePath, out string thumbFilePath, out string base64Data, out string doctitle);
                // Without document info there is no file path to work with, so the result is
                // returned as it stands.
                if (dbr2 != DbResult_t.DB_RESULT_OK)
                {
                    return cr;
                }
                cr.FilePath = contentFilePath;
                cr.Title = doctitle;

                var contentFile = await FileUtil.GetFileFromPathAsync(contentFilePath);
                // A file already on disk returns at once, making a thumbnail only if none exists;
                // an empty ThumbPath means no thumbnail could be made.
                if (contentFile != null)
                {
                    // content available 
                    var thumbFile = await FileUtil.GetFileFromPathAsync(thumbFilePath);
                    if (thumbFile == null)
                    {
                        thumbFile = await CreateContentThumbnail(contentFile, thumbFilePath);
                    }
                    cr.ThumbPath = thumbFile == null ? "" : thumbFile.path;
                    cr.WasSuccessful = true;
                    return cr;
                }
                else
                {
                    // content not available, try from stored data, available once after server download
                    if (base64Data.Length > 0)
                    {
                        // Writes the stored base64 data to the content path; a decode or write
                        // error is only logged and leaves contentFile null.
                        try
                        {
                            byte[] bytes = Convert.FromBase64String(base64Data);
                            MemoryStream stream = new MemoryStream(bytes);
                            contentFile = await FileUtil.CreateFileFromPathAsync(contentFilePath, CollisionOption.ReplaceExisting, stream);
                        }
                        catch (Exception e)
                        {
                            log.Debug("file not created from stored data:  " + e.Message);
                        }
                        cr.WasSuccessful = contentFile != null;
                    }
                }

                // A missing version id ends the call here, even if the stored data above already
                // produced a file; that result has no thumbnail path.
                if (string.IsNullOrEmpty(cr.ContentVersionId))
                {                    
                    cr.ContentVersionId = SFObjectDataUtil.GetStringFromObject(contentDocumentId, "LatestPublishedVersionId");
                    if (string.IsNullOrEmpty(cr.ContentVersionId))
                    {
                        return cr;
                    }
                }

                // The download only runs when no file exists yet and the device can reach the
                // server; otherwise the connectivity message is set.
                if (!cr.WasSuccessful)
                {
                    // get latest version of file from server before returning it
                    if (canDownloadDocuments)
                    {
                        string base64 = null;
                        // The download writes to cr.FilePath, and success means
                        // SYNC_RESULT_SUCCESS; on failure the result code is put into the message.
                        var dbr = sfsub.downloadBase64Document(new ErrorContainer(), "ContentVersion", "VersionData", cr.ContentVersionId, out base64, cr.FilePath);
                        cr.WasSuccessful = dbr == SyncResult_t.SYNC_RESULT_SUCCESS;
                        if (!cr.WasSuccessful)
                        {
                            cr.Message = string.Format(Resources.AppResources.AttachDownloadFailed, dbr);
                        }
                    }
                    else
                    {
                        cr.WasSuccessful = false;
                        cr.Message = Resources.AppResources.AttachDownloadFailConnectivity;
                    }
                }

                // On the download path contentFile can still be null here, because it was read
                // before the download; it is read again from disk before the thumbnail is made.
                if (cr.WasSuccessful)
                {
                    // This path always rebuilds the thumbnail, replacing any file at the thumbnail
                    // path, unlike the early return above.
                    if (contentFile == null)
                        contentFile = await FileUtil.GetFileFromPathAsync(contentFilePath);
                    var thumbFile = await CreateContentThumbnail(contentFile, thumbFilePath);
                    cr.ThumbPath = thumbFile == null ? "" : thumbFile.path;
                }

                return cr;
            });

            return r;
        }


        /// <summary>
        ///     For file objects (or other models containing OnlineManager enum)
        /// </summary>
        public static bool CanDownloadDocuments()
        {
            // Needs network connectivity and also either online mode or offline mode with sync
            // enabled; connectivity alone is not enough.
            bool canDownloadDocuments = NetworkUtil.HasConnectivity() && (OnlineManager.Instance.OnlineEnabled || OnlineManager.Instance.OfflineModeWithSync);
            return canDownloadDocuments;
        }

        /// <summary>
        /// Shrinks the content image into a thumbnail at thumbFilePath and returns it, or returns
        /// null when ImageUtil.ShrinkImageIfNeeded gives no data.
        /// </summary>
        private static async Task<IPulsarFile> CreateContentThumbnail(IPulsarFile contentFile, string thumbFilePath)
        {
            // The setting is clamped to 32..512: a value left at -1 becomes 32, 1000 becomes 512,
            // and 200 is used as is.
            int maxThumbSidePx = -1;
            Setting.Instance.GetIntSetting(Setting.kPulsarSettingAttachmentThumbnailMaxSidePixels, ref maxThumbSidePx);
            maxThumbSidePx = (maxThumbSidePx < kAttachmentThumbnailSideMinimum) ? kAttachmentThumbnailSideMinimum : maxThumbSidePx;
            maxThumbSidePx = (maxThumbSidePx > kAttachmentThumbnailSideMaximum) ? kAttachmentThumbnailSideMaximum : maxThumbSidePx;

            // The thumbnail file is created only when shrinking returns data, replacing any
            // existing file at that path.
            byte[] data = await ImageUtil.ShrinkImageIfNeeded(contentFile, maxThumbSidePx);
            IPulsarFile thumbFile = null;
            if (data != null)
            {
                MemoryStream stream = new MemoryStream(data);
                thumbFile = await FileUtil.CreateFileFromPathAsync(thumbFilePath, CollisionOption.ReplaceExisting, stream);
            }

            return thumbFile;
        }

        public static String GetBase64StringFromStream(Stream s)
        {
            // Returns an empty string for a null stream, which UploadFileAsServiceReport treats as
            // a failed read and retries.
            var b64 = "";
            if (s != null)
            {
                byte[] contentBytes = BytesFromStream(s);
                b64 = Convert.ToBase64String(contentBytes);
            }
            return b64;
        }

        private static byte[] BytesFromStream(Stream s)
        {
            // Needs error handling for potentially large stream.  Convert string to stream methods:
            // http://stackoverflow.com/questions/1879395/how-to-generate-a-stream-from-a-string
            // http://stackoverflow.com/questions/908209/how-do-i-convert-a-string-into-a-generic-stream-in-c
            long s_len = s.Length;

            // Reads exactly Length bytes, so the stream must support Length and start at position
            // zero. Disposing the BinaryReader also closes the stream, so a caller cannot read it
            // again.
            using (BinaryReader b = new BinaryReader(s))
            {
                byte[] imageBytes = b.ReadBytes((int)s_len);
                return imageBytes;
            }
        }

        /// <summary>
        /// Displays a file picker for user content. This method is a wrapper around the MediaPlugin provided DisplayFilePicker.
        /// ALWAYS be sure to call CheckStoragePermissionAndWarn before doing file operations to ensure permissions are
        /// in place.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static async Task<IList<AttachmentModel>> DisplayFilePicker(AttachmentParentModel p = null)
        {
            // Permission is checked first; when it is denied an empty list is returned, so callers
            // cannot tell a denial from an empty pick.
            if (await CheckStoragePermissionAndWarn() == false)
            {
                return new List<AttachmentModel>();
            }

            // Each picked file is wrapped in a new AttachmentModel that shares the same parent
            // model p.
            var files = await CrossMedia.Current.PickFilesAsync();

            var l = new List<AttachmentModel>();
            foreach (MediaFile f in files)
            {
                l.Add(new AttachmentModel(p) { File = f });
            }

            return l;
        }

        public static bool HasContentDocumentObjects()
        {
            // All three content object types must be known to sfsub; UploadLinkedContentFileData
            // refuses to run without them.
            var haveDoc = SFSubUtilLocator.SubUtil.Sfsub().haveSObject("ContentDocument");
            var haveVer = SFSubUtilLocator.SubUtil.Sfsub().haveSObject("ContentVersion");
            var haveLink = SFSubUtilLocator.SubUtil.Sfsub().haveSObject("ContentDocumentLink");
            var hasContentObjects = haveDoc && haveVer && haveLink;
            return hasContentObjects;
        }
    }
}
