/*
 * Opens a URL outside the app. For file URLs, LaunchUrl copies the file into an exports folder,
 * wraps that copy in a FileProvider content URI and starts a view intent with a MIME type chosen
 * from the extension. If no app can open it, a warning is logged and an alert is shown. Other URLs
 * go to Device.OpenUri, with failures only logged. LaunchUrl returns an already completed task.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using AndroidX.Core.Content;
using Java.IO;
using xpulsar.Util;
using Resources;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.ExternalUrlHandler_Android))]
namespace xpulsar.Droid
{
    partial class ExternalUrlHandler_Android : IExternalUrlHandler
    {
        
        public Task LaunchUrl(string url)
        {
            var myUri = Uri.Parse(url);
           
            // Any scheme beginning with "file" takes the local-file path.
            if (myUri.Scheme.StartsWith("file"))
            {
                string mimeType = GetMimeType(url);
                Uri contentUri = prepareFile(myUri.Path);

                Intent intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(contentUri, mimeType);
                // GrantReadUriPermission lets the receiving app read the content URI; NewTask is
                // needed when starting from a context outside an activity stack.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.NewDocument | ActivityFlags.GrantReadUriPermission);
                try
                {
                    MainActivity.ActivityContext.StartActivity(intent);
                }
                catch (ActivityNotFoundException ex)
                {
                    log.Warn(string.Format("Could not load {0} : {1}", url, ex));
                    var filename = System.IO.Path.GetFileName(myUri.Path);
                    var error = ErrorUtil.ShowAlert(AppResources.ExternalUrlHandler_Android_LaunchUrl_No_App_Found,
                        string.Format(AppResources.ExternalUrlHandler_Android_LaunchUrl_No_Application_could_be_found_to_open_the_file___0_, filename));

                }
            }
            else
            {
                try
                {
                    // System.Uri parsing and opening failures are both caught and only logged.
                    Xamarin.Forms.Device.OpenUri(new System.Uri(url));
                }
                catch (Exception e)
                {
                    log.Warn("LaunchUrl: " + url + " Exception : " + e.Message);
                }
                    
            }


            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Copies filePath to Personal/exports/&lt;name&gt;, overwriting an earlier copy of the
        /// same name. It returns a content URI for that copy, or null when the source file or the
        /// copy is missing.
        /// </summary>
        Uri prepareFile(String filePath)
        {
            var dirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var filename = System.IO.Path.GetFileName(filePath);
            
            string exportDir = System.IO.Path.Combine(dirPath, "exports");
            // CreateDirectory does nothing if the folder already exists.
            System.IO.Directory.CreateDirectory(exportDir);

            if (System.IO.Directory.Exists(exportDir))
            {
                exportDir = System.IO.Path.Combine(exportDir, filename);
                if (!System.IO.File.Exists(filePath))
                {
                    log.Error("prepareFile: source file does not exist...");
                    return null;
                }
                System.IO.File.Copy(filePath, exportDir, true);

                if (System.IO.File.Exists(exportDir))
                {
                    File file = new File(exportDir);
                    // The second argument false makes the copy readable by everyone, not only its
                    // owner.
                    file.SetReadable(true, false);
                    var context = MainActivity.AppContext;
                    // The authority string must match the FileProvider the app declares, or
                    // GetUriForFile fails.
                    Uri contentUri = FileProvider.GetUriForFile(context, "com.melrafen.xpulsar.fileprovider", file);
                    return contentUri;

                }
            }

            return null;
            
        }
        

        public string GetMimeType(string filePath)
        {
            string mimeType;
            switch (System.IO.Path.GetExtension(filePath).ToLower())
            {
                case ".doc":
                case ".docx":
                    mimeType = "application/msword";
                    break;
                case ".pdf":
                    mimeType = "application/pdf";
                    break;
                case ".csv":
                    mimeType = "text/csv";
                    break;
                case ".xls":
                case ".xlsx":
                    mimeType = "application/vnd.ms-excel";
                    break;
                case ".jpg":
                case ".jpeg":
                case ".png":
                    // jpg, jpeg and png all map to this one type.
                    mimeType = "image/jpeg";
                    break;
                default:
                    mimeType = "*/*";
                    break;
            }

            return mimeType;

        }

    }
}
