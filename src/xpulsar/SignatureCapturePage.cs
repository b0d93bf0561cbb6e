/*
 * Presents a signature pad under an optional agreement text and turns the signature into a base64
 * PNG, an image file or a PDF. The output is either handed to a callback or uploaded as an
 * attachment to the view model's record. The constructors fix the output mode, agreement source
 * and file name, and SetupViews builds the views that DrawLayout attaches after resolving the
 * agreement text. Save either returns the base64 image at once or swaps the page into a preview
 * held in SaveDocumentFrame. From that preview, the upload toolbar generates the file and, when
 * there is a record, uploads it.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SignaturePad.Forms;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;

namespace xpulsar
{
    public class SignatureCapturePage : LUContentPage
    {
        /// <summary>
        /// May be null. Then GetCustomFileName uses the default resource name and the upload
        /// toolbar treats the output as a plain file rather than an attachment.
        /// </summary>
        IObjectDetailPageViewModel ViewModel { get; }

        /// <summary>
        /// Script text that DrawLayout runs to produce AgreementText; only the view-model
        /// constructor can set it.
        /// </summary>
        string AgreementPSL { get; }

        string AgreementText { get; set; }

        /// <summary>
        /// Selects png over pdf in the file name and GenerateImage over GeneratePDF; it is
        /// get-only, so whichever constructor runs fixes it.
        /// </summary>
        bool ImageOutput { get; } = false;

        string CustomFileName { get; }

        xpulsar.CustomRenderedControls.LULabel AgreementLabel { get; set; }

        ScrollView AgreementScroller { get; set; }

        SignaturePadView SignatureView { get; set; }

        StackLayout PageView { get; set; }

        LUPrintFrame SaveDocumentFrame { get; set; }

        Action<string> SignatureCallback { get; set; }

        Action<string, string> ImageCallback { get; set; }

        /// <summary>
        /// When an image callback is present, Save skips the preview and file generation and
        /// returns the signature as base64 directly.
        /// </summary>
        bool ReturnImageOnly => ImageCallback != null;

        /// <summary>
        /// The output mode must be settled before GetCustomFileName runs, because the extension
        /// comes from ImageOutput. A non-null imageCallback forces image output; otherwise settings
        /// decide by object type and record type.
        /// </summary>
        public SignatureCapturePage(IObjectDetailPageViewModel viewModel, Action<string> callback=null, Action<string, string> imageCallback = null) : base(false, false)
        {
            ViewModel = viewModel;
            var sObjectType = viewModel?.SObjectType;
            var rtId = viewModel?.RecordTypeId;
            // With no object type there is no agreement script, and since AgreementText starts
            // null, DrawLayout hides the agreement label.
            AgreementPSL = sObjectType != null ? Setting.Instance.GetSignatureCaptureTextForSObjectTypeAndRecordTypeId(sObjectType, rtId) : null;
            ImageOutput = imageCallback!=null ?true :Setting.Instance.SignatureCaptureImageOutputForSObjectTypeAndRecordTypeId(sObjectType, rtId);
            CustomFileName = GetCustomFileName();
            SetupViews();

            this.SignatureCallback = callback;
            this.ImageCallback = imageCallback;
        }

        /// <summary>
        /// The caller supplies the agreement text and output mode directly. No script is run and no
        /// image callback exists, so Save always goes through the preview and file generation.
        /// </summary>
        public SignatureCapturePage(string agreementText, bool outputAsImage, string fileName, Action<string> callback = null, IObjectDetailPageViewModel viewModel = null) : base(false, false)
        {
            ViewModel = viewModel;
            ImageOutput = outputAsImage;
            AgreementText = agreementText;
            // ImageOutput is assigned above first, so a generated name gets the matching
            // extension.
            CustomFileName = fileName ?? GetCustomFileName();
            SignatureCallback = callback;
            SetupViews();
        }

        /// <summary>
        /// Builds name_timestamp.ext. The base name comes from a record field when settings give a
        /// dynamic source for the object type, otherwise from a configured name. For example, a
        /// base name 'Invoice' with PDF output gives 'Invoice_', then the timestamp, then '.pdf'.
        /// </summary>
        string GetCustomFileName()
        {
            string objectName = null;
            if (ViewModel != null)
            {
                var dynamicNameSource =
                    Setting.Instance.GetSignatureCaptureDynamicFileNameSourceForSObject(ViewModel.SObjectType);
                if (string.IsNullOrEmpty(dynamicNameSource))
                {
                    objectName =
                        Setting.Instance.GetSignatureCaptureFileNameForSObjectTypeAndRecordTypeId(
                            ViewModel.SObjectType, ViewModel.RecordTypeId);
                }
                else
                {
                    objectName = ViewModel.RawValueForFieldInMemory(dynamicNameSource);
                }
            }
            
            // Only null falls back to the resource name; an empty string from settings or from the
            // field is kept as it is.
            objectName = objectName ?? global::Resources.AppResources.SignatureCapturePage_GetCustomFileName_Signature;
 
            var timestamp = xpulsar.Util.DateUtil.GetTimeStamp();
            var ext = ImageOutput ? "png" : "pdf";
            var fileName = $"{objectName}_{timestamp}.{ext}";
            return fileName;
        }

        /// <summary>
        /// Creates the shared controls once. PageView is not shown until DrawLayout adds it to
        /// MainLayout, and the toolbar actions later move AgreementLabel and SignatureView in and
        /// out of it.
        /// </summary>
        void SetupViews() {
            AgreementLabel = new CustomRenderedControls.LULabel { FontSize = 12.0, TextColor = Color.Black };

            SignatureView = new SignaturePadView
            {
                HeightRequest = 150,
                WidthRequest = 240,
                BackgroundColor = Color.White,
                ClearText = "[X]",
                ClearTextColor = Color.Red,
                PromptText = $"{'\u21e8'}",
                PromptTextColor = Color.Black,
                StrokeColor = Color.Black,
                StrokeWidth = 2
            };

            AgreementScroller = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Content = AgreementLabel
            };

            PageView = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { GetSignatureTopToolbar(),  AgreementScroller, SignatureView}
            };
        }

        /// <summary>
        /// The override returns void, so DrawLayout is awaited inside an async void method; each
        /// appearance runs it again.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await DrawLayout();
        }

        protected override async Task DrawLayout()
        {
            await base.DrawLayout();
            
            // The script is evaluated against the view model cast to IObjectDataModel. Any
            // exception is logged, and AgreementText keeps its previous value.
            if (!string.IsNullOrWhiteSpace(AgreementPSL))
            {
                try
                {
                    var agreementTextResult = await new PSL((xpulsar.Models.IObjectDataModel)ViewModel).Execute(AgreementPSL, global::Resources.AppResources.SignatureCapturePage_DrawLayout_Signature_Capture_Page);
                    AgreementText = agreementTextResult.ResultString;
                }
                catch (Exception e)
                {
                    log.Error($"SignatureCapturePage PSL : {e}");
                }
            }

            // Blank text hides the label rather than leaving an empty one in the layout.
            if (string.IsNullOrWhiteSpace(AgreementText))
            {
                AgreementLabel.Text = "";
                AgreementLabel.IsVisible = false;
            }
            else
            {
                AgreementLabel.Text = AgreementText;
                AgreementLabel.IsVisible = true;
            }

            // PageView is attached only after the agreement text has been resolved and applied to
            // the label.
            MainLayout.Children.Add(PageView);
        }

        Xamarin.Forms.View GetSignatureTopToolbar()
        {
            // Cancel leaves the page first, then reports null to the signature callback so the
            // caller learns nothing was saved.
            var leftAction = new Action(() =>
            {
                GetBackButtonActionForPage(this)?.Invoke();
                SignatureCallback?.Invoke(null);
            });

            var rightAction = new Action(async () =>
            {
                await LockoutExtension.AcquireLockAsync(this, async () =>
                {
                    // A blank pad shows an alert and leaves the page unchanged.
                    if (SignatureView.IsBlank)
                    {
                        await xpulsar.Util.ErrorUtil.ShowAlert(global::Resources.AppResources.SignatureCapturePage_GetSignatureTopToolbar_Blank_Signature, global::Resources.AppResources.SignatureCapturePage_GetSignatureTopToolbar_Please_provide_a_signature);
                        return;
                    }

                    Image saveImage = null;

                    // In image-only mode, the PNG is rendered black on white, copied into memory
                    // and base64-encoded. Navigation and the callback then run on the main thread,
                    // using the CustomFileName built at construction.
                    if (ReturnImageOnly)
                    {
                        var imageStream = await SignatureView.GetImageStreamAsync(SignatureImageFormat.Png, Color.Black, Color.White, true, true);
                        // Rewinds the stream so CopyTo reads from the start.
                        imageStream.Position = 0;
                        var memStream = new System.IO.MemoryStream();
                        imageStream.CopyTo(memStream);

                        var base64String = Convert.ToBase64String(memStream.ToArray());

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GetBackButtonActionForPage(this)?.Invoke();
                            ImageCallback.Invoke(base64String, CustomFileName);
                        });

                        return;
                    }
                    else
                    {
                        // Preview path: the PNG becomes an ImageSource and is combined with the
                        // agreement label inside a new LUPrintFrame. The frame is kept in
                        // SaveDocumentFrame because the upload toolbar later generates the file
                        // from it.
                        ImageSource imageSource;
                        {
                            var imageStream = await SignatureView.GetImageStreamAsync(SignatureImageFormat.Png, true, true);
                            var pngStream = imageStream;
                            pngStream.Position = 0;
                            imageSource = Xamarin.Forms.ImageSource.FromStream(() => pngStream);
                        }

                       
                        SaveDocumentFrame = new LUPrintFrame();
                        saveImage = new Image
                        {
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            WidthRequest = SaveDocumentFrame.WidthRequest,
                            Source = imageSource,
                            BackgroundColor = Color.White
                        };

                        StackLayout saveDocument = new StackLayout
                        {
                            BackgroundColor = Color.White,
                            Children = {
                                AgreementLabel,
                                saveImage
                            }
                        };

                        // The page is rebuilt as the upload toolbar plus a centred scroller
                        // showing the frame; the signature pad stays out until Cancel restores it.
                        PageView.Children.Clear();

                        SaveDocumentFrame.Content = saveDocument;
                        AgreementScroller.HorizontalOptions =  LayoutOptions.Center;
                        AgreementScroller.VerticalOptions = LayoutOptions.FillAndExpand;
                        AgreementScroller.Content = SaveDocumentFrame;

                        PageView.Children.Add(GetUploadTopToolbar());
                        PageView.Children.Add(AgreementScroller);
                        PageView.ForceLayout();


                        return;
                    }


                });
            });

            var topToolbar = new TopToolbar(this,  global::Resources.AppResources.SignDocument, leftAction, new xpulsar.Util.LabelTextFamily(global::Resources.AppResources.Cancel, Setting.Instance.FontFamilyRegular), rightAction, new xpulsar.Util.LabelTextFamily(global::Resources.AppResources.Save, Setting.Instance.FontFamilyRegular));

            return topToolbar;
        }

        /// <summary>
        /// Toolbar for the preview stage. Its action generates the file from SaveDocumentFrame, so
        /// it depends on Save having built that frame first.
        /// </summary>
        Xamarin.Forms.View GetUploadTopToolbar()
        {
            var leftAction = new Action(() =>
            {
                LockoutExtension.AcquireLock(this, () =>
                {
                    // Rebuilds the editing layout with a fresh signature toolbar, puts
                    // AgreementLabel back into the scroller and re-adds the same SignatureView
                    // instance.
                    PageView.Children.Clear();
                    PageView.Children.Add(GetSignatureTopToolbar());
                    AgreementScroller.Content = AgreementLabel;
                    PageView.Children.Add(AgreementScroller);
                    PageView.Children.Add(SignatureView);
                    PageView.ForceLayout();
                });
            });

            // With no view model there is no record to attach to, so the generated path is only
            // passed on to the callback.
            var isFileOutput = ViewModel == null;

            var rightAction = new Action(() =>
            {
                // Receives the generated file's path. A null or empty path means generation
                // failed, which shows a toast naming a file or an attachment and returns to the
                // editing layout.
                var attachmentCallback = new Action<string>(async (string filePath) =>
                {
                    await LockoutExtension.AcquireLockAsync(this, async () =>
                    {
                        var toast = DependencyService.Get<IToast>();
                        if (String.IsNullOrEmpty(filePath))
                        {
                            var type = isFileOutput
                                ? global::Resources.AppResources.SignatureCapturePage_GetUploadTopToolbar_File_creation_failed
                                : global::Resources.AppResources.SignatureCapturePage_GetUploadTopToolbar_Attachment_creation_failed;
                            toast.MakeText(type, null).Show();
                            leftAction.Invoke();
                            return;
                        }

                        bool success = true;

                        if (!isFileOutput)
                        {
                            // With a record, the file is uploaded to ViewModel.SObjectId, and
                            // success follows the upload result.
                            var result =
                                await xpulsar.Util.AttachmentUtil.UploadFileAsAttachment(ViewModel.SObjectId, filePath);
                            success = result.WasSuccessful;

                            // When no callback will receive the path, the local file is deleted
                            // after upload and the upload message is shown as a toast.
                            if (SignatureCallback == null)
                            {
                                var file = await xpulsar.Util.FileUtil.GetFileFromPathAsync(filePath);
                                file?.DeleteAsync();

                                toast.MakeText(result.Message, null).Show();
                            }
                        }

                        // On success the page is left and the path goes to the callback; a failed
                        // upload returns to the editing layout instead.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (success)
                            {
                                GetBackButtonActionForPage(this)?.Invoke();
                                SignatureCallback?.Invoke(filePath);
                            }
                            else
                            {
                                leftAction();
                            }
                        });
                        return;
                    });
                    return;
                });

                // The generation format matches the extension already chosen in CustomFileName.
                if (ImageOutput)
                {
                    SaveDocumentFrame.GenerateImage(CustomFileName, attachmentCallback);
                    return;
                }

                SaveDocumentFrame.GeneratePDF(CustomFileName, attachmentCallback);
            });

            // Titles and button text reflect whether the result is saved as a file or attached to
            // the record.
            var label = isFileOutput ? global::Resources.AppResources.SaveSignature : global::Resources.AppResources.AttachSignature;
            var rightAction2 = isFileOutput ? global::Resources.AppResources.Save : global::Resources.AppResources.Attach;

            var topToolbar = new TopToolbar(this, label, leftAction, new xpulsar.Util.LabelTextFamily(global::Resources.AppResources.Cancel, Setting.Instance.FontFamilyRegular), rightAction, new xpulsar.Util.LabelTextFamily(rightAction2, Setting.Instance.FontFamilyRegular));

            return topToolbar;
        }
    }
}
