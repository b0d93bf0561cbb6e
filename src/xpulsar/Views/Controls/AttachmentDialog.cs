/*
 * Base dialog that lists pending attachments, lets the user rename each one and uploads them to
 * the record named by the parent id. The constructor builds a heading, a row container and a
 * hidden add button. Subclasses fill _attchList, call AddRow for each model and reveal the button.
 * Each row's Save link uploads one model, while the dialog's Save All walks the whole list. Both
 * run inside AcquireLockAsync and close the popup when finished.
 */
using System;
using System.Collections.Generic;
using NodaTime;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Resources;
using xpulsar.Models;
using xpulsar.UIHelpers;
using Xamarin.Essentials;
using xpulsar.Util;
using xpulsar.CustomRenderedControls;
using System.Linq;
using System.IO;
using Task = System.Threading.Tasks.Task;
using System.Runtime.CompilerServices;

namespace xpulsar.Views.Controls
{
    public abstract class AttachmentDialog : DialogContentView, ILockout
    {
        /// <summary>
        /// Holds the models that Save All uploads; subclass constructors swap in their own list
        /// after this base constructor runs.
        /// </summary>
        protected IList<AttachmentModel> _attchList;
        protected StackLayout _rows;
        protected LULabel _btnAdd;
        protected string _parentId;
        /// <summary>
        /// Feeds the row automation ids, counting up from zero with each AddRow call.
        /// </summary>
        protected uint _attachIndex;

        public AttachmentDialog(string parentId)
        {
            _parentId = parentId;

            _attchList = new List<AttachmentModel>();
            _rows = new StackLayout();

            TitleLabel.Text = AppResources.CreateAttachments;
            LeftButton.AutomationId = "DialogButton_Done";
            RightButton.Text = AppResources.SaveAll;
            RightButton.AutomationId = "DialogButton_SaveAll";
            // The Save All button runs SaveAll inside AcquireLockAsync, the same wrapper each
            // row's Save link uses.
            RightButton.Clicked = new Command(async () =>
            {
                await this.AcquireLockAsync(async () =>
                {
                    await SaveAll();
                });
            }
            );
            RightButton.IsVisible = true;

            var contentHeading = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20),
            };

            var filenameHeading = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness()
                {
                    Left = 70,
                }
            };

            filenameHeading.Children.Add(new LULabel()
            {
                Text = AppResources.FileName,
                TextColor = Cst.COLOR_TEXT_FG,
                VerticalTextAlignment = TextAlignment.Center,
            });

            // Stays hidden until a subclass sets IsVisible and attaches a tap handler.
            _btnAdd = new LULabel(LightningUtilityIcon.UtilityAdd)
            {
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = 24,
                WidthRequest = 32,
                HeightRequest = 32,
                AutomationId = "Button_DialogCreateNew",
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
            };

            contentHeading.Children.Add(filenameHeading);
            contentHeading.Children.Add(new cHorizontalLine());
            contentHeading.Children.Add(_rows);
            // Added after _rows, so the add button sits below the last attachment row.
            contentHeading.Children.Add(_btnAdd);

            Content = contentHeading;
        }

        protected void AddRow(AttachmentModel a)
        {
            Image img = new Image()
            {
                HeightRequest = 50,
                WidthRequest = 50,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start
            };

            // Fills an empty display name from the stored file name before the entry binds to it.
            a.Filename = (a.Filename ?? a.StorageFilename);
            // The stream factory runs when the image loads and opens a stream from the model's
            // file.
            img.Source = ImageSource.FromStream(() => { return a.File.GetStream(); });
            
            var filenameEntry = new InputField()
            {
                BindingContext = a,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // The two-way binding writes user edits straight into Filename, which Save and SaveAll
            // then check and upload under.
            filenameEntry.SetBinding(InputField.TextProperty, $"{nameof(AttachmentModel.Filename)}", BindingMode.TwoWay);
            // The post-increment yields Attachment_0, Attachment_1 and so on, in the order the
            // rows are added.
            filenameEntry.AutomationId = $"Attachment_{_attachIndex++}";
            
            var cell = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
                Children =
                {
                    filenameEntry,
                    new cLabelButton()
                    {
                        Text = AppResources.Save,
                        RecordId = a.Id,
                        HorizontalOptions = LayoutOptions.End,
                        Clicked = new Command(async () => await this.AcquireLockAsync(async () => await Save(a))),
                    }
                }
            };

            if (img != null)
            {
                // Inserting at index 0 puts the thumbnail before the entry and the Save link.
                cell.Children.Insert(0, img);
            }
            _rows.Children.Add(cell);
            _rows.Children.Add(new cHorizontalLine());
        }

        private async Task Save(AttachmentModel a)
        {
            // A blank or whitespace name stops the upload and shows a validation alert, leaving
            // the dialog open.
            if (String.IsNullOrWhiteSpace(a.Filename))
            {
                await ErrorUtil.ShowAlertAsync(AppResources.AttachmentDialog_Save_Validation_Error, AppResources.AttachmentDialog_Save_A_valid_file_name_is_required_, AppResources.AttachmentDialog_Save_Let_me_fix_it_);
                return;
            }

            var hud = await ViewUtil.ShowHudIfPossible(AppResources.AttachmentDialog_Save_Saving___);

            AttachmentResult uploadResult;

            // Content documents are linked to the parent id; other models go through the plain
            // file upload in SaveModel.
            if (a.IsContentDocument)
            {
                uploadResult = await AttachmentUtil.CreateLinkedContentDocument(a, _parentId);
            }
            else
            { 
                uploadResult = await SaveModel(a);
            }

            await ViewUtil.HideHudIfPossible();

            // A failed result raises an alert only when it asks for one through ShowErrorAlert.
            if (!uploadResult.WasSuccessful && uploadResult.ShowErrorAlert)
            {
                await ErrorUtil.ShowAlertAsync(AppResources.Alert_Title_Error, uploadResult.Message);
            }
            // Closes the popup whether or not the upload succeeded.
            Popup.Hide(PopupLayout.PopupType.none, true);
        }

        private async System.Threading.Tasks.Task<AttachmentResult> SaveModel(AttachmentModel a)
        {
            // The upload name is Filename followed directly by Extension, with no separator added
            // between them.
            var uploadResult = await AttachmentUtil.UploadFileAsAttachment(_parentId, $"{a.Filename}{a.Extension}", a);
            return uploadResult;
        }

        private async Task SaveAll()
        {
            await ViewUtil.ShowHudIfPossible(AppResources.AttachmentDialog_Save_Saving___);
            var numSaved = 0;
            // Save All always uses SaveModel, so unlike Save it never takes the content-document
            // path.
            foreach (var m in _attchList)
            {
                // Stops at the first blank name; models earlier in the list have already been
                // uploaded.
                if (String.IsNullOrWhiteSpace(m.Filename))
                {
                    await ViewUtil.HideHudIfPossible();
                    await ErrorUtil.ShowAlertAsync(AppResources.AttachmentDialog_Save_Validation_Error, AppResources.AttachmentDialog_Save_A_valid_file_name_is_required_, AppResources.AttachmentDialog_Save_Let_me_fix_it_);
                    break;
                }

                var uploadResult = await SaveModel(m);

                // Also stops at the first failed upload, so a list of three whose second upload
                // fails ends with numSaved at 1.
                if (!uploadResult.WasSuccessful)
                {
                    await ViewUtil.HideHudIfPossible();
                    await ErrorUtil.ShowAlertAsync(AppResources.File_Upload_Error, uploadResult.Message);
                    break;
                }
                ++numSaved;
            }

            await ViewUtil.HideHudIfPossible();

            // The success alert needs every model saved; an empty list also matches, because 0
            // equals a count of 0.
            if (numSaved == _attchList.Count)
            {
                await ErrorUtil.ShowAlertAsync(AppResources.Saved, AppResources.AllAttachmentsSaved, AppResources.OK);
            }

            // Runs after success and after a break alike, so the dialog closes either way.
            Popup.Hide(PopupLayout.PopupType.none, true);
        }
    }
}
