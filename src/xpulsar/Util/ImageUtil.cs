/*
 * Wraps the session's image subsystem and the platform image service to handle images. It finds
 * local copies of linked images, rewrites rich-text server links to local ones, downloads single
 * images and shrinks image files. Every lookup and rewrite passes the same refid prefix to the
 * session's image subsystem, and each maps a failed call to null. ShrinkImageIfNeeded first asks
 * the image service for the image bounds. It then either reads the file unchanged or scales both
 * sides by one factor and hands the bytes to ResizeImage. The two FromString helpers turn settings
 * text into a quality percentage and a pixel limit.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using SignaturePad.Forms;

using Xamarin.Forms;

namespace xpulsar.Util
{
    public static class ImageUtil
    {
        /// <summary>
        /// Prefix handed to every image-subsystem call in this class, so lookups and rewrites use
        /// the same reference form.
        /// </summary>
        private const string IMAGE_SUB_REFID_PREFIX = "refid";

		// returns a local file path for the given image link string using Pulsar's storage.
		// if there is no image locally, returns null. 
		public static string GetLocalPathFromImageLinkString(string imageLinkString, bool isRichText = true)
		{
            string localPath;
			bool success = App.currentSession.ImSub.getImageLocalPathFromImageLinkString(imageLinkString, IMAGE_SUB_REFID_PREFIX, out localPath, isRichText);
            return success ? localPath : null;
		}

		// returns a new string with any image links to Salesforce replaced with local references to local image files.
		public static async Task<string> ReplaceRichTextServerLinksWithLocalLinksAsync(string inputString)
		{
            if (string.IsNullOrEmpty(inputString))
            {
                return null;
            }

            string workingString = inputString; 

			// Encoded ampersands are replaced with '&' before the rewrite, so a link such as
			// a?x=1&amp;y=2 reaches the image subsystem as a?x=1&y=2.
			workingString = StringExtension.TryReplace(workingString, "&amp;", "&");

			string outputString;
			bool success = App.currentSession.ImSub.replaceRichTextServerLinksWithLocalLinks(workingString, IMAGE_SUB_REFID_PREFIX, out outputString);
			// The rewritten text is percent-decoded before it is returned, so %20 in a link
			// becomes a space.
			outputString = Uri.UnescapeDataString(outputString);
            return success ? outputString : null;
		}

		// download image if it doesn't already exist, and returns the full local URL path to the data if successful.
		public static string DownloadImageIfNecessary(string url, string fileName)
		{
			// Both the URL and the file name are required; if either is null or empty the result
			// is null and the image subsystem is not called.
			if (String.IsNullOrEmpty(url))
			{
				return null;
			}
			if (String.IsNullOrEmpty(fileName))
			{
				return null;
			}

			string localUrl = "";
			bool success = App.currentSession.ImSub.downloadSingleImageIfNecessary(url, fileName, out localUrl);

			if (!success)
			{
				return null;
			}
			return localUrl;
		}

        public static bool IsImageFile(string pathName)
        {
            // The extension is lowercased first, so photo.JPG and scan.TIFF both count as images.
            string ext = Path.GetExtension(pathName).ToLower();
            return ext == ".jpg" ||
                   ext == ".jpeg" ||
                   ext == ".png" ||
                   ext == ".gif" ||
                   ext == ".bmp" ||
                   ext == ".tif" ||
                   ext == ".tiff";
        }

        /// <summary>
        /// Returns null for a null file, for a non-positive limit, or when the bounds can't be
        /// read; otherwise it returns the file's bytes, resized only when the longer side exceeds
        /// maxSidePixels.
        /// </summary>
        public static async Task<byte[]> ShrinkImageIfNeeded(IPulsarFile file, int maxSidePixels)
        {
            if (file == null || maxSidePixels <= 0)
            {
                return null;
            }

            float maxSide = -1;
            float width = -1;
            float height = -1;

            IImageService service = DependencyService.Get < IImageService >();
            try
            {
                var size = await service.GetImageBounds(file.path);
                width = (float)size.Width;
                height = (float)size.Height;
                maxSide = Math.Max(width, height);
            }
            catch(Exception err)
            {
                log.Debug("Could not get image bounds for " + file.path + " : " + err.Message);
                return null;
            }

            byte[] result = null;
            // Example: a 4000x3000 image with maxSidePixels 1024 gives scaleFactor 0.256 and a
            // 1024x768 resize. An 800x600 image skips this branch and its original bytes are
            // returned.
            if (maxSide > maxSidePixels)
            {
                ErrorUtil.LUAssert(IsImageFile(file.path));

                result = await file.ReadAllDataAsync();

                float scaleFactor = (float)maxSidePixels / maxSide;
                width = width * scaleFactor;
                height = height * scaleFactor;
                byte[] resizedData = await ResizeImage(result, width, height);

                result = resizedData;
            }
            else
            {
                result = await file.ReadAllDataAsync();
            }
            return result;
        }

        /// <summary>
        /// Looks up the platform IImageService on every call and returns its resize task directly.
        /// </summary>
        public static Task<byte[]> ResizeImage(byte[] imageData, float width, float height)
        {
		    var imageService = DependencyService.Get<IImageService>();
		    return imageService.ResizeImage(imageData, width, height);
        }

        public static int QualityFromString(string qualityString)
        {
            // Example: null gives 100, ' 75 ' gives 75, 'Low' gives 60 and 'medium' gives 80; any
            // other non-numeric text, such as 'high', gives 100.
            int result = 100;

            if (qualityString == null)
            {
                return result;
            }

            try
            {
                qualityString = qualityString.Trim();
                result = int.Parse(qualityString);
            }
            catch(FormatException err)
            {
                result = 100;

                string qlow = qualityString.ToLower(); 
                if (qlow == "low")
                {
                    result = 60;
                }
                else if (qlow == "medium")
                {
                    result = 80;
                }
            }

            return result;
        }

        public static int MaxSideFromString(string maxSideString)
        {
            // Example: null or non-numeric text gives 1024, while ' 2048 ' gives 2048.
            int result = 1024;

            if (maxSideString == null)
            {
                return result;
            }

            try
            {
                maxSideString = maxSideString.Trim();
                result = int.Parse(maxSideString);
            }
            catch (FormatException err)
            {
                result = 1024;
            }

            return result;
        }
    }
}
