/*
 * Builds a list page of records related to a parent object, adding a bottom toolbar, a header row
 * and the flow for creating new related records. Creating starts at AddNewButton_Clicked. Inside a
 * lock it asks CreateableObjectLabelToTypeList for label/type pairs, then either creates straight
 * away or shows a CreateAddMenu popup. AddNewObjectWithSelectedObjectType then runs an attachment
 * command or opens a detail page, supplying GetPricebook2Id so a pricebook can be picked on
 * demand. The delete checkbox and OnDisappearing share IsAltActionEnabled, and leaving the page
 * always turns delete mode off.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Resources;
using xpulsar.Models;
using Xamarin.Forms;
using xpulsar.Util;
using xpulsar.ViewModels;
using xpulsar.CustomRenderedControls;
using xpulsar.Views.Controls;
using xpulsar.Navigation;
using System.Reactive.Linq;

namespace xpulsar
{
    public class RelatedListPage : ObjectListPage
    {
        /// <summary>
        /// Reads and writes the base class's _viewModel field, casting it to the related-list
        /// interface on each read.
        /// </summary>
        IRelatedListPageViewModel ViewModel { get => (IRelatedListPageViewModel)_viewModel; set => _viewModel = value; }


        protected override async Task BackButtonAction()
        {
            await this.AcquireLockAsync(async () =>
            {
                // A true result means the split view handled the back step itself, so the page's
                // own back behaviour is skipped.
                var rval = await ViewModel.SplitPVM.PopSplitNavigation();
                if (rval == true)
                {
                    return;
                }
                // Runs inside the lock already taken above, so the no-lockout variant is the one
                // called here.
                await BackButtonActionNoLockout();
            });
        }


        public RelatedListPage(IRelatedListPageViewModel viewModel) : base(viewModel, true)
        {
            ViewModel = viewModel;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resets delete mode so that returning to the page does not leave it active; the
            // checkbox reads this value when it is built.
            IsAltActionEnabled = false;
        }






        protected override void AddBottomToolbarItems(StackLayout bottomToolbar)
        {
            base.AddBottomToolbarItems(bottomToolbar);
            // The delete toggle is added only for objects whose info reports them deleteable.
            if (ViewModel.ObjectInfo.isDeleteable())
            {


                var delCheckboxLayout = GetDeleteModeWidget();
                bottomToolbar.Children.Insert(0, delCheckboxLayout);
            }

            // A nullable comparison, so the early return happens only when AllowToggleMaster is
            // explicitly false. If the parent is not an ObjectSplitPage or has no view model, the
            // result is null and the toggle button is still added.
            if ((Parent as ObjectSplitPage)?.ViewModel?.AllowToggleMaster == false)
            {
                return;
            }


            // Toggle master button
            var hamburgerIcon = new LULabel
            {
                Text = $"{'\u2630'}",
                TextColor = Color.Black,
                FontFamily = Setting.Instance.FontFamilyBold,
                FontSize = 24,
                WidthRequest = 32,
                HeightRequest = 32,
                VerticalOptions = LayoutOptions.Center,
            };
            // Tapping the icon calls ToggleMaster through the view model viewed as
            // ISplitDetailPageViewModel.
            hamburgerIcon.GestureRecognizers.Add(new Xamarin.Forms.TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    ((ViewModel as ISplitDetailPageViewModel).ToggleMaster)();
                })
            });
            var hamburgerGeneralLayout = new ContentView()
            {
                Padding = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            hamburgerGeneralLayout.Content = hamburgerIcon;
            // Also inserted at index 0, after the delete widget, so the final order is hamburger,
            // delete widget, then the base items.
            bottomToolbar.Children.Insert(0, hamburgerGeneralLayout);
        }

        Xamarin.Forms.View GetDeleteModeWidget()

        {
            // delOptionLabel
            var deleteOptionLabel = new LULabel
            {
                BackgroundColor = Color.Transparent,
                TextColor = Setting.Instance.labelTextColor,
                Text = AppResources.Delete,
                FontSize = Setting.Instance.labelFontSize,
                VerticalOptions = LayoutOptions.Center,
            };

            // Starts checked or unchecked to match the current IsAltActionEnabled value.
            var delCheckbox = new Checkbox(IsAltActionEnabled, true)
            {
                ParentDisposable = this,
                CbTextColor = Setting.Instance.MainTextColor,
                CbBorderColor = Setting.Instance.labelTextColor,
                CbFontAttributes = FontAttributes.Bold,
                CbFontSize = Setting.Instance.mainFontSize,
                AutomationId = "Checkbox_Delete"
            };

            CheckboxToggleHandler delCheckbox_Toggled = (object sender, EventArgs args) =>
              {
                  // Keeps the page's delete mode in step with the checkbox each time it toggles.
                  IsAltActionEnabled = delCheckbox.IsSelected;
              };
            delCheckbox.CheckboxToggled -= delCheckbox_Toggled;
            delCheckbox.CheckboxToggled += delCheckbox_Toggled;

            // Unsubscribe when disposed
            this.AddDisposable(() =>
            {
                delCheckbox.CheckboxToggled -= delCheckbox_Toggled;
            });

            var RelatedListToolbarBottomLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };
            RelatedListToolbarBottomLayout.HorizontalOptions = LayoutOptions.End;
            RelatedListToolbarBottomLayout.Children.Add(deleteOptionLabel);
            RelatedListToolbarBottomLayout.Children.Add(delCheckbox);
            return RelatedListToolbarBottomLayout;
        }



        async Task<string> GetPricebook2Id()
        {
            // When no selection is needed, the id from the out parameter is returned unchanged. It
            // is also returned unchanged if the user cancels the action sheet.
            if (ViewModel.ShouldShowPricebookActionSheet(out string Pricebook2Id))
            {
                var pricebookName = await ShowPricebookActionSheet();
                if (pricebookName != null)
                {
                    // The activity popup is hidden once the save finishes, whether it completes
                    // or throws.
                    await ActivityPopup.Show(AppResources.RelatedListPage_GetPricebook2Id_Updating_Pricebook);
                    try
                    {
                        // The saved selection replaces the id returned by the view model's check.
                        Pricebook2Id = await ViewModel.SavePricebookSelectionAsync(pricebookName);
                    }
                    finally
                    {
                        await ActivityPopup.Hide();
                    }
                }
            }
            return Pricebook2Id;
        }




        public void AddNewButtonPressed()
        {
            // Gives other code the same entry point as tapping the add button; sender and args are
            // unused placeholders.
            AddNewButton_Clicked(null, null);
        }


        public Xamarin.Forms.View CreateAddMenu(List<KeyValuePair<string, string>> optionList = null)
        {
            var addLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(15),
                    Spacing = 8
                };
            // Each option adds a button and a separator line, so three options give six children.
            for (var i = 0; i < optionList.Count; i++)
            {
                // Declared inside the loop, so each command's closure keeps its own option instead
                // of sharing the last one.
                var option = optionList[i];
                var label = option.Key;
                var menuItem = new cLabelButton
                {
                    Text = label,
                    FontSize = 20,
                    AutomationId = "PopupChoice:" + label
                };
                menuItem.Clicked = new Command(async () =>
                {
                    // The menu is closed before creation starts, so any page or popup opened next
                    // is not covered by it.
                    PopupList.Hide(PopupLayout.PopupType.none, false);
                    var sobjectType = option.Value;
                    // A null type value makes the tap only close the menu.
                    if (sobjectType != null)
                    { await AddNewObjectWithSelectedObjectType(sobjectType); }
                });
                addLayout.Children.Add(menuItem);
                addLayout.Children.Add(new cHorizontalLine());
            }
            return addLayout;
        }

        protected override async void AddNewButton_Clicked(object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                var optionList = await CreateableObjectLabelToTypeList();

                // If there's only 1 list: just create
                if (optionList.Count == 1)
                {
                    await AddNewObjectWithSelectedObjectType(optionList[0].Value);
                    return;
                }

                var addLayout = CreateAddMenu(optionList);
                await PopupList.ShowMenu(addLayout, AppResources.Add, null);
            });
        }


        async Task<string> ShowPricebookActionSheet()
        {
            var availablePricebooks = ViewModel.GetAvailablePricebooks();
            var result = await DisplayActionSheet(AppResources.RelatedListPage_ShowPricebookActionSheet_Select_Pricebook, AppResources.Cancel, null, availablePricebooks);
            // DisplayActionSheet returns the cancel button's text when it is tapped, so that text
            // is mapped to null, meaning no selection.
            if (result == AppResources.Cancel)
            {
                result = null;
            }
            return result;
        }



        public async Task<List<KeyValuePair<string, string>>> CreateableObjectLabelToTypeList()
        {
            var sobjectTypes = ViewModel.ObjectInfo.ObjectTypes;
            var objectLabelToTypeList = new List<KeyValuePair<string, string>>();
            // Some special cases for attachments.  Even if Attachment/ContentDocumentLink is allowed on the layout,
            // we don't really want to show that the user can create attachments, if there are
            // unsupported sfdc features (blocked entireley on mobile, etc)
            // We have a special Attachment optionset that lets you choose which kinds should be allowed
            bool bShowAttachmentType = false;
            bool bAllowDeprecatedAttachment = false;
            // Attachment and ContentDocumentLink are never added directly; they only set flags.
            // Other types are added when their object info is found and reports them creatable.
            foreach (var sobjectType in sobjectTypes)
            {
                if (sobjectType == "Attachment")
                {
                    bShowAttachmentType = true;
                } else if (sobjectType == "ContentDocumentLink")
                {
                    bShowAttachmentType = true;
                    bAllowDeprecatedAttachment = true;
                } else if (SFObjectInfo.GetSFObjectInfo(sobjectType, out var soi) && soi.isCreateable())
                {
                    var sobjectLabel = soi.Label();
                    var valuePair = new KeyValuePair<string, string>(sobjectLabel, sobjectType);
                    objectLabelToTypeList.Add(valuePair);
                }
            }

            // Go through attachment options and add each offering to the list.
            if (bShowAttachmentType)
            {
                // Attachment choices are appended after all the ordinary types, so they appear
                // last in the menu.
                var attachmentOptions = await AttachmentUtil.GetSupportedAttachmentOptions(bAllowDeprecatedAttachment);
                foreach (var pair in attachmentOptions)
                {
                    objectLabelToTypeList.Add(pair);
                }
            }
            return objectLabelToTypeList;
        }

        public async Task AddNewObjectWithSelectedObjectType(string sobjectType)
        {
            // If this was an attachment kind of thing, handle and quit
            var attachmentCommand = AttachmentUtil.GetCommandForAttachOption(sobjectType, PopupList, ViewModel.SplitPVM.SObjectId, ViewModel.SplitPVM.SObjectType, ViewModel.SplitPVM.DetailPVM.RecordTypeId);
            // A non-null command means the chosen value is an attachment option, which is handled
            // by the command and not by a detail page.
            if (attachmentCommand != null)
            {
                attachmentCommand.Execute(null);
                return;
            }


            // The view model receives GetPricebook2Id as a delegate to call when needed, plus a
            // callback that closes the modal and redraws the list.
            var newObjectPage = await ViewModel.DetailPageForNewRelatedObject(sobjectType,
                                                                        GetPricebook2Id,
                                                                        async () =>
                                                                        {
                                                                            await LUNavigation.PopModalAsync();
                                                                            await DrawLayout();
                                                                        });
            if (newObjectPage != null)
            {
                // Split pages are pushed onto the normal stack. Other pages are wrapped in a
                // NavigationPage and shown modally, which matches the callback's PopModalAsync.
                if (newObjectPage is ObjectSplitPage)
                {
                    await LUNavigation.PushAsync(newObjectPage);
                }
                else
                {
                    var objectDetailsNavigationModal = new NavigationPage(newObjectPage);
                    await LUNavigation.PushModalAsync(objectDetailsNavigationModal, false);
                }
            }
        }


        protected override Layout GetHeaderLayout()
        {
            var pageWidth = PageWidth;
            // Before the page has a measured width, an empty layout is returned so the label grid
            // is never sized against zero or a negative width.
            if (pageWidth <= 0)
            {
                return new StackLayout();
            }
            // The label data is laid out as an evenly spaced grid row spanning the full page
            // width.
            var labelDataList = ViewModel.GetHeaderLabelDataList(null);
            var headerRowLayout = ViewUtil.EvenlySpacedLabelGridRow(this, null, labelDataList, pageWidth, true, true);
            headerRowLayout.Padding = new Thickness(8, 20, 8, 5);

            return headerRowLayout;
        }
    }
}
