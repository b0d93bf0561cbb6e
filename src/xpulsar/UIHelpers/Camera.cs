/*
 * Wraps the cross-platform media plugin so callers can take or pick photos and get them back as
 * AttachmentModel objects tied to an optional parent. InitCamera initializes the plugin once and
 * reports whether a camera can take photos. TakePhoto relies on it and then captures only after
 * the camera permission is granted. PickPhotos and PickPhoto check storage permission first and
 * return early if it is refused.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar.UIHelpers
{
    public static class Camera
    {
        /// <summary>
        /// Set only by a successful Initialize, so a failed initialization is tried again on the
        /// next call.
        /// </summary>
        static private bool _IsMediaInitialized = false;

        public static async Task<bool> InitCamera()
        {
            if (!_IsMediaInitialized)
            {
                _IsMediaInitialized = await CrossMedia.Current.Initialize();
            }
            if (_IsMediaInitialized)
            {
                if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The model is always returned, even when the camera is unavailable or permission is
        /// refused; in those cases File is simply never assigned.
        /// </summary>
        public static async Task<AttachmentModel> TakePhoto(AttachmentParentModel p = null, StoreCameraMediaOptions options = null)
        {
            AttachmentModel newModel = new AttachmentModel(p);
            bool cameraInitializationSuccessful = await InitCamera();
            if (cameraInitializationSuccessful)
            {
                // The photo is saved under pulsarTemp and named after the new model's Id, for
                // example "<Id>.jpg", so the file can be matched to its attachment.
                StoreCameraMediaOptions opts = new StoreCameraMediaOptions
                {
                    Directory = "pulsarTemp",
                    Name = newModel.Id + ".jpg"
                };
                // Only CompressionQuality is taken from the caller's options, and cropping is
                // turned off only in that case; the directory and name are always fixed.
                if (options != null)
                {
                    opts.CompressionQuality = options.CompressionQuality;
                    opts.AllowCropping = false;
                }
                await AppUtil.AskPermissionAndExecute(Permission.Camera, async () => { newModel.File = await CrossMedia.Current.TakePhotoAsync(opts); });
            }
            return newModel;
        }

        public static async Task<IList<AttachmentModel>> PickPhotos(AttachmentParentModel p = null, PickMediaOptions options = null)
        {
            bool MayPickPhoto = await AttachmentUtil.CheckStoragePermissionAndWarn();
            // A refused permission yields an empty list, not null.
            if (!MayPickPhoto) return new List<AttachmentModel>();
            var files = await CrossMedia.Current.PickPhotosAsync(options);
            IList<AttachmentModel> newModels = new List<AttachmentModel>();
            foreach (MediaFile file in files)
            {
                newModels.Add(new AttachmentModel(p) { File = file });
            }
            return newModels;
        }
        public static async Task<AttachmentModel> PickPhoto(AttachmentParentModel p = null, PickMediaOptions options = null)
        {
            bool MayPickPhoto = await AttachmentUtil.CheckStoragePermissionAndWarn();
            // Returns null both when permission is refused and when the user picks nothing.
            if (!MayPickPhoto) return null;
            MediaFile file = await CrossMedia.Current.PickPhotoAsync(options);
            AttachmentModel newModel = null;
            if (file != null)
            {
                newModel = new AttachmentModel(p) { File = file };
            }
            return newModel;

        }
    }
}
