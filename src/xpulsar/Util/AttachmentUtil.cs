/*
 * Builds, stages, uploads and downloads file attachments for a parent record. Attach menus get
 * their entries from GetSupportedAttachmentOptions, and GetCommandForAttachOption turns those
 * entry values into commands. Each command hides the popup and runs CreateAttachment, which picks
 * or captures files, size-checks them and shrinks images into the staging folder; the surviving
 * models then go to a dialog. UploadFileAsAttachment reads a staged file as base64 and sends it
 * either as a plain Attachment record through UploadAttachmentFileData or as a linked content
 * document through CreateLinkedContentDocument. DownloadAttachmentIfNecessary works in the other
 * direction: it materialises an Attachment's body in the same staging folder under its record id
 * and keeps a thumbnail beside it, so that folder from FileUtil is the state these paths share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Garnovia;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using xpulsar.Models;
using xpulsar.UIHelpers;
using xpulsar.Views.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace xpulsar.Util
{
    /// <summary>
    /// The class holds no mutable fields, only constants and static methods. Methods coordinate
    /// only through files in the staging folder and through the AttachmentModel instances passed
    /// between them.
    /// </summary>
    public static class AttachmentUtil
    {
        public const int kMaxAttachmentSide = 1024;
        /// <summary>
        /// Lower and upper bounds that CreateAttachmentThumbnail clamps the thumbnail-side setting
        /// into. For example, a setting of 1000 becomes 512 and a setting of 10 becomes 32.
        /// </summary>
        public const int kAttachmentThumbnailSideMinimum = 32;
        public const int kAttachmentThumbnailSideDefault = 50;
        public const int kAttachmentThumbnailSideMaximum = 512;

        /// <summary>
        /// Size cap in megabytes. CreateAttachment compares it with an estimated base64 size,
        /// allowing 13 more for content documents. UploadAttachmentFileData compares it with the
        /// actual base64 character count. Both checks therefore measure encoded size, not raw
        /// bytes.
        /// </summary>
        public const int kAttachmentSizeLimit = 25;

        /// <summary>
        /// Menu values for plain Attachment records. GetSupportedAttachmentOptions returns them and
        /// GetCommandForAttachOption compares against them by string equality, so their text must
        /// stay distinct from the CONTENT_SOURCE_* values.
        /// </summary>
        public static readonly string ATTACHMENT_SOURCE_CAMERA = "Attachment: Camera";
        public static readonly string ATTACHMENT_SOURCE_PHOTO_LIBRARY = "Attachment: Photo Library";
        public static readonly string ATTACHMENT_SOURCE_OTHER_FILE = "Attachment: Other File";

        /// <summary>
        /// Menu values meaning the pick should become a content document. GetCommandForAttachOption
        /// maps each one back to its ATTACHMENT_SOURCE_* twin and sets isContentDocument.
        /// </summary>
        public static readonly string CONTENT_SOURCE_CAMERA = "Content: Camera";
        public static readonly string CONTENT_SOURCE_PHOTO_LIBRARY = "Content: Photo Library";
        public static readonly string CONTENT_SOURCE_OTHER_FILE = "Content: Other File";

        /// <summary>
        /// Display labels shared by both value families, so the content and plain option for the
        /// same source look identical in a menu.
        /// </summary>
        public static readonly string ATTACHMENT_SOURCE_CAMERA_LABEL = global::Resources.AppResources.Camera;
        public static readonly string ATTACHMENT_SOURCE_PHOTO_LIBRARY_LABEL = global::Resources.AppResources.PhotoLibrary;
        public static readonly string ATTACHMENT_SOURCE_OTHER_FILE_LABEL = global::Resources.AppResources.ChooseFilesFromDevice;

        /// <summary>
        /// Tokens looked up in the list returned by Setting.GetAttachmentCreateOptions; a source is
        /// offered only when its token is present.
        /// </summary>
        public static readonly string ATTACH_OPTION_CAMERA = "camera";
        public static readonly string ATTACH_OPTION_PHOTOLIBRARY = "photo_library";
        public static readonly string ATTACH_OPTION_FILESYSTEM = "file_system";


        /// <summary>
        /// Returns label/value pairs in the fixed order camera, photo library, file system,
        /// skipping any source whose token settings do not enable. The value half is what
        /// GetCommandForAttachOption later expects. The list is empty when settings enable nothing.
        /// </summary>
        public static async Task<List<KeyValuePair<string /*label*/, string /*value*/>>> GetSupportedAttachmentOptions(bool isContentDocument)
        {
            var attachCreateOptions = Setting.Instance.GetAttachmentCreateOptions();
            var supportedOptions = new List<KeyValuePair<string, string>>();

            if (attachCreateOptions.Contains(ATTACH_OPTION_CAMERA))
            {
                // Camera is offered only when initialising it succeeds, so a device that cannot
                // start the camera loses this entry even when settings enable it.
                if (await Camera.InitCamera())
                {
                    // The label is the same either way; only the value records whether the pick
                    // should become a content document.
                    var value = isContentDocument ? CONTENT_SOURCE_CAMERA : ATTACHMENT_SOURCE_CAMERA;

                    var kvpCam = new KeyValuePair<string, string>(ATTACHMENT_SOURCE_CAMERA_LABEL, value);
                    supportedOptions.Add(kvpCam);
                }
            }

            // Photo library and file system entries are added whenever their token is enabled,
            // with no device check.
            if (attachCreateOptions.Contains(ATTACH_OPTION_PHOTOLIBRARY))
            {
                var success = true;
                if (success)
                {
                    var value = isContentDocument ? CONTENT_SOURCE_PHOTO_LIBRARY : ATTACHMENT_SOURCE_PHOTO_LIBRARY;

                    var kvpLib = new KeyValuePair<string, string>(ATTACHMENT_SOURCE_PHOTO_LIBRARY_LABEL, value);
                    supportedOptions.Add(kvpLib);
                }
            }

            if (attachCreateOptions.Contains(ATTACH_OPTION_FILESYSTEM))
            {
                var success = true;
                if (success)
                {
                    var value = isContentDocument ? CONTENT_SOURCE_OTHER_FILE : ATTACHMENT_SOURCE_OTHER_FILE;

                    var kvpFs = new KeyValuePair<string, string>(ATTACHMENT_SOURCE_OTHER_FILE_LABEL, value);
                    supportedOptions.Add(kvpFs);
                }
            }
            return supportedOptions;
        }

        /// <summary>
        /// Shrinks the image behind a.File so no side exceeds maxSidePixels, writes the result into
        /// the staging folder under the same file name, and repoints a.File at it. Returns true
        /// only when new bytes were written. It returns false for a null model or file, a
        /// non-positive limit, or a null result from ShrinkImageIfNeeded; in every false case
        /// a.File is left untouched.
        /// </summary>
        public static async Task<bool> ScaleAttachmentImageFileAsNeeded(AttachmentModel a, int maxSidePixels)
        {
            if(a == null || a.File == null || maxSidePixels <= 0)
                return false;

            IFileService fileService = DependencyService.Get<IFileService>();
            IPulsarFile imageFile = await fileService.GetFileFromPathAsync(a.File.Path);
            byte[] fileBytes = await ImageUtil.ShrinkImageIfNeeded(imageFile, maxSidePixels);

            if (fileBytes != null)
            {
                IPulsarFolder folder = await FileUtil.GetAttachmentStagingFolder();

                var fileName = System.IO.Path.GetFileName(a.File.Path);
                // ReplaceExisting lets a later write for the same file name overwrite the earlier
                // staged copy instead of failing.
                IPulsarFile file = await folder.CreateFileAsync(fileName, CollisionOption.ReplaceExisting);
                await file.WriteAllDataAsync(fileBytes);

                // The new path is captured in a local so the stream getter below opens the
                // rewritten file, not the originally picked one.
                var filePath = file.path;
                // MediaFile takes a synchronous stream getter, so the async open is run on the
                // thread pool and waited on inside it.
                a.File = new MediaFile(filePath, () => Task.Run(async () =>
                {
                    Stream streamFile = await FileUtil.GetFileStreamFromPathAsync(filePath);
                    return streamFile;
                }).GetAwaiter().GetResult());
                return true;
            }

            return false;
        }


        /// <summary>
        /// Application code, specify the ATTACH_SOURCE_* values when you call this to tell it how to create the attachment record and if content versioning should be used.
        /// With FileSystem call the position for the attachment position, with other types, we always set position as last.
        /// </summary>
        public static async Task<IList<AttachmentModel>> CreateAttachment(AttachSource_t attachSource, AttachmentParentModel p = null, string qualityString = null, string maxSideString = null, bool isContentDocument = false, bool deleteAttachment = true)
        {
            // The caller's strings are parsed first; the app settings below override them unless a
            // setting returns -1.
            int quality = ImageUtil.QualityFromString(qualityString);
            int maxSide = ImageUtil.MaxSideFromString(maxSideString);

            int attachmentImageQuality = Setting.Instance.AttachmentImageQuality();
            int attachmentMaxSidePixels = Setting.Instance.AttachmentMaxSidePixels();

            // Example: qualityString parses to 50 but AttachmentImageQuality() returns 70, so 70
            // is used; if the setting returns -1, the parsed 50 stands. maxSide follows the same
            // rule.
            quality = attachmentImageQuality == -1 ? quality : attachmentImageQuality;
            maxSide = attachmentMaxSidePixels == -1 ? maxSide : attachmentMaxSidePixels;

            IList<AttachmentModel> imageList = new List<AttachmentModel>();

            // Out-of-range values end the call before any picker opens, returning an empty list
            // rather than throwing.
            if (quality < 0 || quality > 100)
            {
                log.Error($"quality should be between 0 and 100 ({quality})");
                return imageList;
            }

            if (maxSide <= 0)
            {
                log.Error($"maxSide should be greater than 0 ({maxSide})");
                return imageList;
            }
            // Camera and PhotoLibrarySingle add at most one model, while PhotoLibrary and
            // FileSystem can return many. Every branch feeds the same validation loop below.
            switch (attachSource)
            {
                case AttachSource_t.Camera:
                    {
                        // Quality is applied at capture time; the side limit is applied afterwards
                        // by ScaleAttachmentImageFileAsNeeded.
                        var cameraOptions = new StoreCameraMediaOptions{ CompressionQuality = quality };

                        var a = await Camera.TakePhoto(p, cameraOptions);
                        if (a != null)
                        {
                            imageList.Add(a);
                        }
                    }
                    break;
                case AttachSource_t.PhotoLibrarySingle:
                    {
                        var pickMediaOptions = new PickMediaOptions() { CompressionQuality = quality };

                        var a = await Camera.PickPhoto(p, pickMediaOptions);
                        if (a != null)
                        {
                            imageList.Add(a);
                        }
                    }
                    break;
                case AttachSource_t.PhotoLibrary:
                    {
                        var pickMediaOptions = new PickMediaOptions() { CompressionQuality = quality };

                        // The picker's list replaces imageList wholesale; the ?. check below
                        // covers a null result.
                        imageList = await Camera.PickPhotos(p, pickMediaOptions);
                    }
                    break;
                case AttachSource_t.FileSystem:
                    {
                        var pickMediaOptions = new PickMediaOptions() { CompressionQuality = quality };

                        // DisplayFilePicker returns an empty list when storage permission is not
                        // granted, so the loop below does not run in that case.
                        imageList = await DisplayFilePicker(p, pickMediaOptions);
                    }
                    break;
                default:
                    log.Error($"Attach source is not valid ({attachSource})");
                    return imageList;
            }

            if (imageList?.Count > 0)
            {
                // The loop iterates over a copy because invalid entries are removed from imageList
                // while iterating.
                var imageListAttempt = new List<AttachmentModel>(imageList);

                foreach (var a in imageListAttempt)
                {
                    // Entries without a file are dropped with no alert and nothing to delete.
                    if (a.File == null)
                    {
                        log.Error("CreateAttachment: selected file invalid. Skipping.");
                        imageList.Remove(a);
                        continue;
                    }

                    IFileService fileService = DependencyService.Get<IFileService>();
                    IPulsarFile attachmentFile = await fileService.GetFileFromPathAsync(a.File.Path);

                    // The size is read straight from the file system; FileInfo.Length throws if
                    // the path no longer exists.
                    System.IO.FileInfo fi = new System.IO.FileInfo(a.File.Path);
                    long fileSize = fi.Length;

                    // Empty files are dropped and their staged copy deleted, without alerting the
                    // user.
                    if (fileSize == 0)
                    {
                        log.Error("CreateAttachment: selected file zero bytes ('" + attachmentFile.name + "'). Skipping.");
                        imageList.Remove(a);
                        await RemoveTempFile(attachmentFile);
                        continue;
                    }

                    // Estimated encoded size. Example: a 20 MB file estimates to 26.6 MB, which
                    // meets the 25 MB attachment limit and is rejected, but it passes the 38 MB
                    // content document limit. The plain-attachment cut-off is therefore about 18.8
                    // MB of raw data.
                    var sizeInMb = (double)(fileSize) / 1024 / 1024;
                    var encodedSizeMb = sizeInMb + 0.33 * sizeInMb; // Since file is encoded as text, Mb size will be 33% or more greater. See https://stackoverflow.com/questions/13378815/base64-length-calculation
                    double limitMb = isContentDocument ? AttachmentUtil.kAttachmentSizeLimit + 13 : AttachmentUtil.kAttachmentSizeLimit;

                    if (encodedSizeMb >= limitMb)
                    {
                        log.Error($"CreateAttachment: selected file too large ('{attachmentFile.name}'), {sizeInMb:0.#} Mb -> {encodedSizeMb:0.#} Mb (encoded) > {limitMb} Mb (limit). Skipping.");
                        imageList.Remove(a);
                        await RemoveTempFile(attachmentFile);
                        // The alert shows the raw size rounded to two decimals against the limit,
                        // while the log line above shows the encoded estimate.
                        string messageSelectedFileTooLarge = String.Format(Resources.AppResources.AttachmentUtil_GetBase64FromAttachmentModel_The_file_you_have_selected_is_too_large, System.Math.Round(sizeInMb, 2), limitMb);
                        await ErrorUtil.ShowAlertAsync(attachmentFile.name, messageSelectedFileTooLarge, Resources.AppResources.OK);
                        // Only this file is skipped. The files after it are still size-checked and
                        // scaled, and each oversized file shows its own alert.
                        continue;
                    }

                    // The flag is set only on files that passed validation; UploadFileAsAttachment
                    // later uses it to choose the upload route.
                    a.IsContentDocument = isContentDocument;
                    // Files that ShrinkImageIfNeeded returns no bytes for come back unscaled and
                    // keep their original path.
                    var scaled = await ScaleAttachmentImageFileAsNeeded(a, maxSide);

                    // Once scaling has written a new staged copy, the original file is deleted
                    // unless the caller asked to keep it. When no scaling happened, the original
                    // is the model's only file and is kept.
                    if (scaled && deleteAttachment)
                        await RemoveTempFile(attachmentFile);
                }
            }
            // The list holds only entries that passed every check; each file rejected for size has
            // already shown its alert.
            return imageList;
        }

        /// <summary>
        /// Deletes a staged file by its path through IFileService; a null file is a no-op. A failed
        /// delete is logged and not raised, so callers carry on either way.
        /// </summary>
        async static Task RemoveTempFile(IPulsarFile file)
        {
            if (file == null)
            {
                return;
            }

            IFileService fileService = DependencyService.Get<IFileService>();

            var deleted = await fileService.DeleteFileAsync(file.path);
            if (!deleted)
            {
                log.Error("RemoveTempFile: failed to delete staged attachment file (" + file.name + ").");
            }
        }

        /// <summary>
        /// Resolves the attachment's current file through IFileService and deletes it. Neither
        /// attachment nor attachment.File is checked for null here.
        /// </summary>
        public async static Task RemoveTempFileForAttachment(AttachmentModel attachment)
        {
            IFileService fileService = DependencyService.Get<IFileService>();
            IPulsarFile attachmentFile = await fileService.GetFileFromPathAsync(attachment.File.Path);

            await RemoveTempFile(attachmentFile);
        }

        /// <summary>
        /// Multi-select flow, run as the callback of PopupList.AcquireLockAsync. It hides the menu,
        /// runs CreateAttachment for PhotoLibrary, and shows the library dialog only when at least
        /// one file survived validation.
        /// </summary>
        public static Task SelectFromPhotoLibrary(PopupLayout PopupList, string parentObjectId, AttachmentParentModel p = null, bool isContentDocument = false)
        {
            return PopupList.AcquireLockAsync(async () =>
            {
                PopupList.Hide();

                // Null quality and side strings leave those values to the parser and the settings
                // overrides in CreateAttachment.
                IList<AttachmentModel> a = await CreateAttachment(AttachSource_t.PhotoLibrary, p, null, null, isContentDocument);
                if (a.Count == 0)
                {
                    return;
                }
                await PopupList.ShowDialog(new AttachmentLibraryDialog(a, parentObjectId), false);
            });
        }

        /// <summary>
        /// Single-pick flow. It never passes isContentDocument, so this pick always becomes a plain
        /// attachment, and the dialog opens only for exactly one valid file.
        /// </summary>
        public static Task SelectOnePhotoFromPhotoLibrary(PopupLayout PopupList, string parentObjectId, AttachmentParentModel p = null)
        {
            return PopupList.AcquireLockAsync(async () =>
            {
                PopupList.Hide();

                IList<AttachmentModel> a = await CreateAttachment(AttachSource_t.PhotoLibrarySingle, p);
                if (a.Count != 1)
                {
                    return;
                }
                await PopupList.ShowDialog(new AttachmentLibraryDialog(a, parentObjectId), false);
            });
        }

        /// <summary>
        /// Camera flow: the camera dialog opens only when CreateAttachment returns exactly one
        /// model that still has a file.
        /// </summary>
        public static Task TakePhotoFromCamera(PopupLayout PopupList, string parentObjectId, AttachmentParentModel p = null, bool isContentDocument = false)
        {
            return PopupList.AcquireLockAsync(async () =>
            {
                PopupList.Hide();

                IList<AttachmentModel> a = await CreateAttachment(AttachSource_t.Camera, p, null, null, isContentDocument);
                if (a.Count != 1)
                {
                    return;
                }
                AttachmentModel am = a[0];

                // CreateAttachment already removes file-less entries, so this is a second guard
                // before the model reaches AttachmentCameraDialog.
                if (am.File == null)
                {
                    return;
                }

                await PopupList.ShowDialog(new AttachmentCameraDialog(am, parentObjectId), false);
            });
        }

        /// <summary>
        /// File-system flow: shows the file-system dialog for one or more surviving files and does
        /// nothing for an empty result, such as when storage permission was refused.
        /// </summary>
        public static Task SelectFromFileSystem(PopupLayout PopupList, string parentObjectId, AttachmentParentModel p = null, bool isContentDocument = false)
        {
            return PopupList.AcquireLockAsync(async () =>
            {
                PopupList.Hide();

                IList<AttachmentModel> a = await CreateAttachment(AttachSource_t.FileSystem, p, null, null, isContentDocument);
                if (a.Count > 0)
                {
                    await PopupList.ShowDialog(new AttachmentFileSystemDialog(a, parentObjectId), false);
                }
            });
        }

        /// <summary>
        /// Turns a menu value from GetSupportedAttachmentOptions into a Command. CONTENT_SOURCE_*
        /// values are first folded into their ATTACHMENT_SOURCE_* counterpart with
        /// isContentDocument set, so each source needs only one branch below. An unrecognised value
        /// returns null.
        /// </summary>
        public static Command GetCommandForAttachOption(string attachOption, PopupLayout PopupList, string parentObjectId, string parentObjectType, string parentRecordTypeId = null)
        {
            // The parent model is built once and captured by the command, so every execution
            // targets the same parent record.
            var p = new AttachmentParentModel(parentObjectId, parentObjectType, parentRecordTypeId);
            Command cmd = null;
            bool isContentDocument = false;

            if (attachOption == CONTENT_SOURCE_CAMERA)  // an 'attachOption' which is not an ATTACH_SOURCE constant means that we're creating a ContentDocument object and linking it to the parent object; see AttachmentModel.IsContentDocument for more explanation.
            {
                isContentDocument = true;
                attachOption = ATTACHMENT_SOURCE_CAMERA;
            }
            else if (attachOption == CONTENT_SOURCE_OTHER_FILE)  // same
            {
                isContentDocument = true;
                attachOption = ATTACHMENT_SOURCE_OTHER_FILE;
            }
            else if (attachOption == CONTENT_SOURCE_PHOTO_LIBRARY)  // same
            {
                isContentDocument = true;
                attachOption = ATTACHMENT_SOURCE_PHOTO_LIBRARY;
            }

            // The photo library option always goes to the multi-select flow, never to
            // SelectOnePhotoFromPhotoLibrary.
            if (attachOption == ATTACHMENT_SOURCE_PHOTO_LIBRARY)
            {
                // The lambda captures isContentDocument after the mapping above, so the flag
                // reaches CreateAttachment when the command runs.
                cmd = new Command(async () => await SelectFromPhotoLibrary(PopupList, parentObjectId, p, isContentDocument));
            }
            else if (attachOption == ATTACHMENT_SOURCE_CAMERA)
            {
                cmd = new Command(async () => await TakePhotoFromCamera(PopupList, parentObjectId, p, isContentDocument));
            }
            else if (attachOption == ATTACHMENT_SOURCE_OTHER_FILE)
            {
                cmd = new Command(async () => await SelectFromFileSystem(PopupList, parentObjectId, p, isContentDocument));
            }

            return cmd;
        }

        /// <summary>
        /// Uploads one file to parentId, failing at once on a blank path. Without a model, one is
        /// built around the path and the record gets only the file name. With a model,
        /// filenameOrPath is used as the record name exactly as given. The rest runs on the thread
        /// pool: read the file as base64, then branch on a.IsContentDocument.
        /// </summary>
        public static async Task<AttachmentResult> UploadFileAsAttachment(string parentId, string filenameOrPath, AttachmentModel a = null)
        {
            if (string.IsNullOrWhiteSpace(filenameOrPath))
            {
                string message = "Invalid file name or path.";
                string messageLocalized = Resources.AppResources.AttachmentUtil_UploadFileAsAttachment_Invalid_file_name_or_path_;

                return new AttachmentResult { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }

            var attachmentFilename = filenameOrPath;

            if (a == null)
            {
                a = new AttachmentModel();
                // A null stream getter is enough here because GetBase64FromAttachmentModel opens
                // the file by its path, not through the getter.
                a.File = new MediaFile(path: filenameOrPath, streamGetter: null);
                attachmentFilename = System.IO.Path.GetFileName(filenameOrPath);
            }

            return await Task.Run(async () =>
            {

                if (a.File == null)
                {
                    string message = "You did not select a file.";
                    string messageLocalized = Resources.AppResources.AttachmentUtil_UploadFileAsAttachment_You_did_not_select_a_file_;

                    return new AttachmentResult { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
                }

                // Fills a.Base64. On failure the model's Message explains why, and the result
                // carries no localized text.
                var getBase64 = await GetBase64FromAttachmentModel(a);
                if (!getBase64)
                {
                    return new AttachmentResult { WasSuccessful = false, Message = a.Message };
                }

                // If IsContentDocument, we use the ConnectAPI to upload a file with versioning and link it to be searchable in related lists
                if (a.IsContentDocument)
                {
                    // This route reads the file into base64 again inside
                    // CreateLinkedContentDocument, overwriting a.Base64 from the call above.
                    var result = await CreateLinkedContentDocument(a, parentId);
                    return result;
                }

                // If !IsContentDocument, we follow the traditional path, creating an attachment sObject directly and uploading it with no versioning, which is less predictable
                var attachResult = await UploadAttachmentFileData(parentId, attachmentFilename, a.Base64, a.ContentType, null);
                return attachResult;
            });
        }

        /// <summary>
        /// Reads the file at a.File.Path into a.Base64 and returns true, or sets a.Message and
        /// a.MessageLocalized and returns false. An exception while opening is reported as no
        /// access, and a null stream as cannot open; both return before any retry.
        /// </summary>
        public async static Task<bool> GetBase64FromAttachmentModel(AttachmentModel a)
        {
            Stream s = null;

            try
            {
                s = await FileUtil.GetFileStreamFromPathAsync(a.File.Path);
                if (s == null)
                {
                    string message = "Pulsar cannot open the file.";
                    string messageLocalized = Resources.AppResources.AttachmentUtil_GetBase64FromAttachmentModel_Pulsar_cannot_open_the_file_;

                    a.Message = message;
                    a.MessageLocalized = messageLocalized;
                    return false;
                }
            }
            catch (Exception)
            {
                string message = "Pulsar does not have access to this file.";
                string messageLocalized = Resources.AppResources.AttachmentUtil_GetBase64FromAttachmentModel_Pulsar_does_not_have_access_to_this_file_;

                a.Message = message;
                a.MessageLocalized = messageLocalized;
                return false;
            }

            string base64 = null;

            // Work around iOS file access issue via delay.
            int attempt = 4;
            do
            {
                // Once BytesFromStream has run, the stream is closed, so each later attempt opens
                // the file again before reading it.
                if (attempt < 4)
                    s = await FileUtil.GetFileStreamFromPathAsync(a.File.Path);
                // An empty result, whether from a null reopened stream or a zero-length file,
                // counts as a failed read and is retried.
                base64 = AttachmentUtil.GetBase64StringFromStream(s);
                if (!string.IsNullOrEmpty(base64))
                {
                    a.Base64 = base64;
                    return true;
                }

                await Task.Delay(500);
            }
            while (--attempt >= 0);

            return false;
        }

        /// <summary>
        /// Creates an Attachment record for parentId with the base64 body. Inputs are checked in
        /// the order parent id, file name, body, and the first blank one decides the error. After
        /// the size check, the record is saved through an ObjectDetailPageViewModel in create mode.
        /// The body is then written again by record id through the session's subsystem, and success
        /// needs both steps.
        /// </summary>
        public async static Task<AttachmentResult> UploadAttachmentFileData(string parentId, string filename, string base64Body, string contentType = null, string description = null)
        {
            if (string.IsNullOrWhiteSpace(parentId))
            {
                string parmName = "ParentId";
                string message = "Invalid input: " + parmName + " field is missing.";
                string messageLocalized = String.Format(Resources.AppResources.AttachmentUtil_UploadAttachmentFileData_Invalid_input___0__field_is_missing_,parmName);

                return new AttachmentResult { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }

            if (string.IsNullOrWhiteSpace(filename))
            {
                string message = "Invalid input: File name is missing, please enter an appropriate name.";
                string messageLocalized = Resources.AppResources.AttachmentUtil_UploadAttachmentFileData_Invalid_input__File_name_is_missing;

                return new AttachmentResult { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }

            if (string.IsNullOrWhiteSpace(base64Body))
            {
                string message = "Invalid input: File data is missing, please try to attach/upload again.";
                string messageLocalized = Resources.AppResources.AttachmentUtil_UploadAttachmentFileData_Invalid_input__File_data_is_missing;

                return new AttachmentResult { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }

            // NOTE: if you change the size, also change the corresponding error message below
            var oneMeg = 1024 * 1024;
            var attachmentSizeLimitMb = kAttachmentSizeLimit;
            var sizeLimited = attachmentSizeLimitMb * oneMeg;
            // The limit applies to base64 characters, not decoded bytes: 25 × 1,048,576 =
            // 26,214,400 characters, about 18.75 MB of raw data. sizeInMb in the message is
            // therefore the encoded size.
            var fileSize = base64Body.Length;

            var sizeInMb = (double)(fileSize) / 1024 / 1024;
            if (base64Body.Length > sizeLimited)
            {
                string message = $"The file you have selected is too large ({sizeInMb:0.#} Mb). Please restrict your attachments to {attachmentSizeLimitMb} MB or less.";
                string messageLocalized = String.Format(Resources.AppResources.AttachmentUtil_GetBase64FromAttachmentModel_The_file_you_have_selected_is_too_large, System.Math.Round(sizeInMb, 2), attachmentSizeLimitMb);

                return new AttachmentResult { WasSuccessful = false, Message = messageLocalized, MessageLocalized = messageLocalized };
            }

            // Field map handed to the view model as the new record's values; a null content type
            // or description becomes an empty string.
            var fields = new Dictionary<string, string>();
            fields["ParentId"] = parentId;
            fields["Name"] = filename;
            fields["Body"] = base64Body;
            fields["ContentType"] = contentType ?? "";
            fields["Description"] = description ?? "";

            ObjectDetailPageViewModel detailPVM = new ObjectDetailPageViewModel("Attachment"
                                                                                , null
                                                                                , null
                                                                                , SFLayoutMode.LayoutModeCreate
                                                                                , fields);

            var ok = await detailPVM.SaveButtonPressedAsync(true);
            if (ok)
            {
                // A save that reports success but yields no record id falls through to the generic
                // error, as does a failed body update.
                if (detailPVM.SObjectId?.Length > 0)
                {
                    string attachmentId = detailPVM.SObjectId;

                    var result = new ErrorContainer();
                    // The return code is cast to DbResult_t and passed through
                    // ErrorUtil.handleDbResult; only a returned DB_RESULT_OK counts as success.
                    int n = App.currentSession.SfSub.updateAttachmentBody(result, attachmentId, base64Body);
                    var wasSuccessful = ErrorUtil.handleDbResult((DbResult_t)n, result, false);
                    ok = wasSuccessful == DbResult_t.DB_RESULT_OK;

                    if (ok)
                    {
                        string message = "Attachment saved.";
                        string messageLocalized = Resources.AppResources.AttachmentUtil_UploadAttachmentFileData_Attachment_saved_;

                        return new AttachmentResult { WasSuccessful = true, Message = message, MessageLocalized = messageLocalized, AttachmentId = attachmentId };
                    }
                }
            }

            {
                // Shared failure exit for every path after validation that did not already return
                // success.
                string message = "An error occurred while saving your attachment to the database. Please try again.";
                string messageLocalized = Resources.AppResources.AttachmentUtil_UploadAttachmentFileData_An_error_occurred_while_saving_your_attachment_to_the_database;

                return new AttachmentResult { WasSuccessful = false, Message = message, MessageLocalized = messageLocalized };
            }
        }

        /// <summary>
        /// Used when an attachment is marked "IsContentDocument" in the UI to send it via the desired method, which links the created ContentDocument to the parent record
        /// </summary>
        /// <param name="a">attachment model which we populate with base 64</param>
        /// <returns></returns>
        public static async Task<AttachmentResult> CreateLinkedContentDocument(AttachmentModel a, string parentId)
        {
            AttachmentResult ar = new AttachmentResult() { WasSuccessful = false };                                                        // results will be reported back in here


            if (a == null)
                return ar;

            bool haveContentObjects = ContentUtil.HasContentDocumentObjects();
            bool haveParentRecord = !String.IsNullOrEmpty(parentId);
            bool getBase64WasSuccess = false;


            getBase64WasSuccess = await AttachmentUtil.GetBase64FromAttachmentModel(a);         // this gets the base64 encoded data from the file and stores it in the model
            if (!getBase64WasSuccess)
                return ar;


            // Normalize the extension and name the file properly
            // ...Although we could have content documents (files) with no extension, 
            // this routine expects one, so if we didn't receive it, generate it here from the 'type' property; we can also fix file extensions which
            // are incorrect because of what is stored in the 'type'
            var filename = a.Filename + a.Extension;


            // only for ContentDocument; caller is responsible for 'IsContentDocument'
            SObjectContentModel contentFileModel = new SObjectContentModel();

            contentFileModel.base64 = a.Base64;
            contentFileModel.contentDocumentId = "";                                                        // initialize with no content doc.
            contentFileModel.extension = System.IO.Path.GetExtension(filename)?.TrimStart('.');             // e.g. 'txt'
            contentFileModel.fileName = filename;                                                           // e.g. 'README.txt'
            contentFileModel.linkedEntityId = parentId;                                                 // This is a normal parent record (e.g. the object where you found the attach button). However, we also have the option to store files which don't belong to a particular parent record, either in the user's personal library "UserId", or in the org-wide library "005" (aka PROFILE user type, see Salesforce Help: Types of Context Users). Here is the list of MultiRecord parents currently accepted in https://developer.salesforce.com/docs/atlas.en-us.chatterapi.meta/chatterapi/connect_resources_files_users_post.htm
            contentFileModel.title = System.IO.Path.GetFileNameWithoutExtension(filename);                    // e.g. 'README'
            // The timestamp is the current time in GMT at upload, not a time taken from the file.
            var currentDateTime = DateUtil.getSalesforceDateTimeGMTFromNow();
            contentFileModel.currentDateTime = currentDateTime;

            // This upload call is synchronous, so it runs on the calling thread, which is the
            // thread pool when reached through UploadFileAsAttachment.
            ContentResult cr = ContentUtil.UploadLinkedContentFileData(contentFileModel);


            ar.WasSuccessful = cr.WasSuccessful;
            // ContentDocumentId is reported in AttachmentId, the same field the plain route fills
            // with the Attachment record id.
            ar.AttachmentId = cr.ContentDocumentId;
            ar.ContentVersionId = cr.ContentVersionId;
            ar.Message = cr.Message;
            ar.ShowErrorAlert = cr.ShowErrorAlert;

            return ar;
        }

        /// <summary>
        /// Asks AppUtil for the storage permission and shows an error alert unless the status is
        /// Granted. Returns true only on Granted.
        /// </summary>
        static async public Task<bool> CheckStoragePermissionAndWarn()
        {
            Dictionary<Permission, PermissionStatus> permissions = await AppUtil.CheckAppPermissions(new List<Permission> { Permission.Storage });
            PermissionStatus s = PermissionStatus.Unknown;
            permissions.TryGetValue(Permission.Storage, out s);

            if (s != PermissionStatus.Granted)
            {
                log.Error("Attempt to access storage with no permissions!");
                await ErrorUtil.ShowAlertAsync(Resources.AppResources.Alert_Title_Error
                                , Resources.AppResources.AttachmentUtil_CheckStoragePermissionAndWarn_Pulsar_has_not_been_granted_access_for_this_feature);
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Ensures an Attachment's body exists as a file in the staging folder and has a thumbnail,
        /// working on the thread pool. Sources are tried in order: an existing local file, the
        /// record's stored Body, then a network download. The result carries FilePath and
        /// ThumbPath, and on failure a localized message.
        /// </summary>
        public static async Task<AttachmentResult> DownloadAttachmentIfNecessary(string attachmentId)
        {
            var downloadResult = await Task.Run(async () =>
            {
                AttachmentResult ar = new AttachmentResult();
                ar.WasSuccessful = false;

                ISalesforceSubsystem sfsub = App.currentSession.SfSub;

                // Get the file extension by selecting the attachment file name
                // This code could be adapted for ContentDocuments, we're currently doing that via this routine, but only in the context of noticing a missing document locally
                // See CacheUtil.BuildCache() which invokes this
                var objectData = new SObjectData();
                var readSObjectResult = new ErrorContainer();
                // The local record supplies the Name, used only for its extension, and possibly
                // the Body. An unreadable record ends the call with the invalid-attachment
                // message.
                var dbr1 = (DbResult_t)sfsub.readSObjectData(readSObjectResult, "Attachment", attachmentId, objectData
                    , false);
                dbr1 = ErrorUtil.handleDbResult(dbr1, readSObjectResult, false);
                if (dbr1 != DbResult_t.DB_RESULT_OK)
                {
                    ar.Message = Resources.AppResources.AttachDownloadFailInvalid;
                    return ar;
                }

                var fileExtension = string.Empty;
                objectData.getField("Name", out string value);
                fileExtension = System.IO.Path.GetExtension(value);

                if (string.IsNullOrEmpty(fileExtension))
                {
                    log.Warn("Attachment " + value + " does not have a file extension...");
                }

                // Get our local path for the attachment via ParentId
                IPulsarFolder attachmentStagingFolder = await FileUtil.GetAttachmentStagingFolder();
                ErrorUtil.LUAssert(attachmentStagingFolder != null
                    , "Assertion failure");

                if (attachmentStagingFolder == null)
                {
                    ar.Message = Resources.AppResources.AttachDownloadFailInternal;
                    return ar;
                }

                // Check to see if it's first time download
                var attachmentFileName = attachmentId + fileExtension;
                var thumbFileName = attachmentId + "_t" + fileExtension;

                // FilePath is set before the existence check so the network download below writes
                // to the same path.
                ar.FilePath = attachmentStagingFolder.path + FileUtil.PATH_SEP + attachmentFileName;
                IPulsarFile attachmentFile = await attachmentStagingFolder.GetFileAsync(attachmentFileName);

                // Check for thumbnail as well; we can fix it later if it's missing
                if (attachmentFile != null)
                {
                    // Have the attachment: Check for thumb
                    IPulsarFile thumbFile = await attachmentStagingFolder.GetFileAsync(thumbFileName);

                    // no thumb; this can happen if we had to restore attachments without thumbs from backup
                    if (thumbFile == null)
                    {
                        // A missing thumbnail is rebuilt from the local file. If that fails,
                        // ThumbPath is empty but the call still succeeds.
                        thumbFile = await CreateAttachmentThumbnail(attachmentFile, thumbFileName);
                    }

                    ar.ThumbPath = thumbFile == null ? "" : thumbFile.path;
                    ar.WasSuccessful = true;

                    return ar;
                }

                // Check for inline data; if present, no network hit is needed
                objectData.getField("Body", out value);
                // Decoding the stored Body avoids the network. A decode or write failure only
                // leaves file null, so the download below is tried next.
                if (value.Length > 0)
                {
                    IPulsarFile file = null;
                    try
                    {
                        var base64EncodedBytes = System.Convert.FromBase64String(value);
                        MemoryStream ms = new MemoryStream(base64EncodedBytes);
                        file = await attachmentStagingFolder.CreateFileAsync(attachmentFileName, CollisionOption.ReplaceExisting, ms);
                    }
                    catch (Exception ex)
                    {
                        // this is not a fatal error and can be ignored, but it may happen once in awhile and we don't know why, so
                        // re-enable the assert; we can always disable it again
                        ErrorUtil.LUAssert(false, $"file not created from stored data -- does this still happen? {ex.Message}");
                    }

                    ar.WasSuccessful = file != null;
                }

                // The attachment body is synchronously downloaded here instead of in CacheUtil.BuildAttachmentCache().
                // We don't need or want to block build cache for these reasons.
                if (!ar.WasSuccessful)
                {
                    // A download is attempted only when ContentUtil.CanDownloadDocuments allows
                    // it; otherwise the failure is reported as a connectivity problem.
                    if (ContentUtil.CanDownloadDocuments())
                    {
                        var error = new ErrorContainer();
                        var r = sfsub.downloadBase64Document(error, "Attachment", "Body", attachmentId, out string body, ar.FilePath);
                        // Only SYNC_RESULT_SUCCESS counts; any other code is formatted into the
                        // failure message.
                        ar.WasSuccessful = r == SyncResult_t.SYNC_RESULT_SUCCESS;
                        if (!ar.WasSuccessful)
                        {
                            ar.Message = String.Format(Resources.AppResources.AttachDownloadFailed, r);
                        }
                    }
                    else
                    {
                        ar.WasSuccessful = false;
                        ar.Message = Resources.AppResources.AttachDownloadFailConnectivity;
                    }
                }

                if (ar.WasSuccessful)
                {
                    // The file is looked up again because the earlier local file, the inline
                    // decode or the download may have produced it. The thumbnail is rebuilt on
                    // every success, replacing any earlier one.
                    attachmentFile = await attachmentStagingFolder.GetFileAsync(attachmentFileName);
                    IPulsarFile thumbFile = await CreateAttachmentThumbnail(attachmentFile, thumbFileName);
                    ar.ThumbPath = thumbFile == null ? "" : thumbFile.path;
                }

                return ar;
            });
            return downloadResult;
        }

        /// <summary>
        /// Builds a thumbnail file in the staging folder, reading its maximum side from settings
        /// and clamping it into 32..512. Returns null when ShrinkImageIfNeeded yields no bytes,
        /// which callers turn into an empty ThumbPath.
        /// </summary>
        static private async Task<IPulsarFile> CreateAttachmentThumbnail(IPulsarFile attachmentFile, string thumbFileName)
        {
            int thumbnailMaxSidePixels = -1;
            // If the setting leaves -1 in place, the lower clamp raises it to 32.
            Setting.Instance.GetIntSetting($"{Setting.kPulsarSettingAttachmentThumbnailMaxSidePixels}", ref thumbnailMaxSidePixels);
            if ( thumbnailMaxSidePixels < AttachmentUtil.kAttachmentThumbnailSideMinimum)
                thumbnailMaxSidePixels = AttachmentUtil.kAttachmentThumbnailSideMinimum;
            if (thumbnailMaxSidePixels > AttachmentUtil.kAttachmentThumbnailSideMaximum)
                thumbnailMaxSidePixels = AttachmentUtil.kAttachmentThumbnailSideMaximum;

            byte[] fileBytes = await ImageUtil.ShrinkImageIfNeeded(attachmentFile, thumbnailMaxSidePixels);

            IPulsarFile thumbFile = null;
            if (fileBytes != null)
            {
                IPulsarFolder folder = await FileUtil.GetAttachmentStagingFolder();
                thumbFile = await folder.CreateFileAsync(thumbFileName, CollisionOption.ReplaceExisting);
                await thumbFile.WriteAllDataAsync(fileBytes);
            }
            return thumbFile;
        }


        /// <summary>
        /// Returns the base64 of the whole stream, or an empty string for a null stream. An empty
        /// stream also gives an empty string, which GetBase64FromAttachmentModel treats as failure.
        /// Reading disposes the stream.
        /// </summary>
        public static string GetBase64StringFromStream(Stream s)
        {
            string base64 = "";
            if (s != null)
            {
                byte[] bytes = AttachmentUtil.BytesFromStream(s);
                base64 = System.Convert.ToBase64String(bytes);
            }
            return base64;
        }

        /// <summary>
        /// Reads s.Length bytes from the stream's current position. It needs a stream that reports
        /// Length and a length that fits in an int. Disposing the BinaryReader also closes s.
        /// </summary>
        static byte[] BytesFromStream(Stream s)
        {
            long length = s.Length;

            using (BinaryReader binReader = new BinaryReader(s))
            {
                var ret = binReader.ReadBytes((int)length);
                return ret;
            }
        }

        /// <summary>
        /// Checks storage permission first and returns an empty list when it is not granted.
        /// Otherwise it wraps every picked MediaFile in an AttachmentModel tied to parent p, with
        /// no size or validity checks; CreateAttachment applies those afterwards.
        /// </summary>
        public static async Task<IList<AttachmentModel>> DisplayFilePicker(AttachmentParentModel p = null, PickMediaOptions options = null)
        {
            if (!(await CheckStoragePermissionAndWarn()))
            {
                return new List<AttachmentModel>();
            }

            var files = await CrossMedia.Current.PickFilesAsync(options);

            IList<AttachmentModel> imageList = new List<AttachmentModel>();

            foreach (MediaFile i in files)
            {
                imageList.Add(new AttachmentModel(p) { File = i });
            }

            return imageList;
        }
    }
}
