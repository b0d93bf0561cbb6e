/*
 * Picks a viewer for a file from its lowercased extension, so "Report.PDF" and "report.pdf" take
 * the same branch. PDF, HTML and text files go to a cWebView by Uri with flags describing the
 * kind. Images, MP4 video and MP3/WAV/OGG audio are embedded in generated HTML whose BaseUrl comes
 * from IFileService.GetBasePath, so the bare filename in src resolves against that base. Any other
 * extension, or none, shows the filename as centered text. UseScrollView is turned off before any
 * Content assignment, so each viewer is placed directly and fills the area instead of sitting in a
 * scroll container. FileViewerDialog_Storage adds an image loader that reads the file as a stream
 * through Hlp.GetFile.
 */
using System;
using System.IO;
using xpulsar.CustomRenderedControls;
using xpulsar.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Environment = System.Environment;
using File = System.IO.File;
using Path = System.IO.Path;

namespace xpulsar.Views.Controls
{
    public class FileViewerDialog : DialogContentView
    {

        public FileViewerDialog(string filename, bool useStoragePath = false)
        {
            // Has to come before the switch, because the inherited Content setter reads this flag
            // at the moment of assignment.
            UseScrollView = false;

            LeftButton.Text = global::Resources.AppResources.Done;
            // The full filename is the title; the base label truncates long names at the tail.
            TitleLabel.Text = filename;

            Padding = new Thickness(0, 0, 0, 0);

            // Path.GetExtension keeps the leading dot, so the cases below include it; "clip.MP4"
            // becomes ".mp4".
            string ext = Path.GetExtension(filename).ToLower();
            string srcPrefix = "";

            // The same view instance is used by every branch except the default; UseStoragePath
            // carries the caller's flag through to it.
            cWebView webView = new cWebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                UseStoragePath = useStoragePath
            };


            // Built before the switch even though only the embedded-media branches read it; the
            // same useStoragePath flag selects the base path, so relative src values resolve in
            // the same location as the file.
            var htmlSource = new HtmlWebViewSource
            {
                BaseUrl = DependencyService.Get<IFileService>().GetBasePath(useStoragePath)
            };

            switch (ext)
            {
                // Loaded by Uri with IsPdf set; IsHtmlSource is left at whatever the view starts
                // with.
                case ".pdf":
                    webView.Uri = filename;
                    webView.IsPdf = true;
                    this.Content = webView;
                    break;

                // HTML, HTM and plain text share one path: Uri plus both flags explicitly false.
                case ".html":
                case ".htm":
                case ".txt":
                    webView.Uri = filename;
                    webView.IsPdf = false;
                    webView.IsHtmlSource = false;
                    this.Content = webView;
                    break;
                
                case ".jpg":
                case ".jpeg":
                case ".png":
                case ".gif":
                case ".bmp":

                    // The full-height table with a middle-aligned cell centers the image both
                    // ways; max-width and max-height of 100% shrink a large image to the viewport
                    // without scrolling, since overflow is hidden.
                    htmlSource.Html = $@"<!DOCTYPE html>
                                                        <html style='height:100%; margin:0; padding:0'>
                                                            <style>
                                                                html,body{{margin:0;padding:0; height:100%; max-height:100%; overflow:hidden;}}
                                                                table{{height:100%; width:100%}}
                                                                td{{vertical-align:middle; text-align:center}}
                                                                img{{max-width:100%; max-height:100%; border:3px solid black;}}
                                                            </style>
                                                            <body>
                                                                <table>
                                                                    <tr>
                                                                        <td>
                                                                            <img src='{srcPrefix}{filename}'/>
                                                                        </td>
                                                                    </tr>
                                                                </table>
                                                            </body>
                                                        </html>";

                    webView.Source = htmlSource;
                    // Set true in each branch that fills Source, as opposed to the Uri branches
                    // above.
                    webView.IsHtmlSource = true;

                    this.Content = webView;

                    break;
                case ".mp4":
                    // Shows native controls and starts playing at once; the MIME type is fixed to
                    // video/mp4 to match this extension only.
                    htmlSource.Html = $@"<!DOCTYPE html>
                                                        <html>
                                                            <style>
                                                                html,body{{margin:0;padding:0; height:100%; max-height:100%; overflow:hidden;}}
                                                                video{{max-width:100%; max-height:100%; display:inline-block;}}
                                                            </style>
                                                            <video id='vid' style='width:100%;' controls autoplay>
                                                                <source src='{srcPrefix}{filename}' type='video/mp4'>
                                                            </video>
                                                        </html>";

                    webView.Source = htmlSource;
                    webView.IsHtmlSource = true;

                    this.Content = webView;

                    break;

                case ".mp3":

                    // The three audio branches differ only in the type attribute: audio/mpeg for
                    // .mp3, audio/wav and audio/ogg below.
                    htmlSource.Html = $@"<!DOCTYPE html>
                                                        <html>
                                                            <audio style='width:100%;' controls autoplay>
                                                                <source src='{srcPrefix}{filename}' type='audio/mpeg'>
                                                            </audio>
                                                        </html>";

                    webView.Source = htmlSource;
                    webView.IsHtmlSource = true;

                    this.Content = webView;

                    break;

                case ".wav":

                    htmlSource.Html = $@"<!DOCTYPE html>
                                                        <html>
                                                            <audio style='width:100%;' controls autoplay>
                                                                <source src='{srcPrefix}{filename}' type='audio/wav'>
                                                            </audio>
                                                        </html>";

                    webView.Source = htmlSource;
                    webView.IsHtmlSource = true;

                    this.Content = webView;

                    break;

                case ".ogg":

                    htmlSource.Html = $@"<!DOCTYPE html>
                                                        <html>
                                                            <audio style='width:100%;' controls autoplay>
                                                                <source src='{srcPrefix}{filename}' type='audio/ogg'>
                                                            </audio>
                                                        </html>";

                    webView.Source = htmlSource;
                    webView.IsHtmlSource = true;

                    this.Content = webView;

                    break;

                default:
                    // Unsupported types get no preview, just the filename again, centered in the
                    // content area.
                    this.Content = new LULabel
                    {
                        Text = filename,
                        TextColor = Cst.COLOR_TEXT_FG,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    break;
            }
        }
    }
    
    public class FileViewerDialog_Storage : DialogContentView
    {
        /// <summary>
        /// async void: the caller cannot await it and gets control back at the first await, before
        /// the image source is set.
        /// </summary>
        public async void LoadImage(string filename, Image img)
        {
            Stream s = await Hlp.GetFile(filename);

            // The factory returns the one stream fetched above rather than opening a new one each
            // time it is invoked.
            img.Source = ImageSource.FromStream(() => s);

            // Logs the Image's layout Width and Height at this moment, not the pixel size of the
            // decoded file.
            Hlp.Log("Image {0}x{1}", img.Width, img.Height);
        }
    }

}
