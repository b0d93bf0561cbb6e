/*
 * Builds a vertical compose panel for a chatter post: a top bar with cancel and create buttons
 * around a centered title, a prompt label, a text editor, a labeled row of chosen mentions, and a
 * mention picker. Cancel and create clicks are re-raised through the public events, and the owner
 * reads the result with TextBody and Mentions. The picker opens from the mention row's add
 * command, and its Done handler copies the picked mentions into that row before hiding. Each
 * handler subscription has its matching unsubscribe passed to AddDisposable, and the panel
 * registers itself with the parent disposable given to its constructor.
 */
using System;
using System.Collections.Generic;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;
using Xamarin.Forms;
using Label = Xamarin.Forms.Label;

namespace xpulsar.Views.Chatter
{
    /// <summary>
    /// Compose panel whose subviews are all built once, inside the constructor.
    /// </summary>
    class CreateChatterPopup : StackLayout, LUDisposable
    {
        /// <summary>
        /// Raised with this panel, not the button, as sender, so listeners can call TextBody and
        /// Mentions on it.
        /// </summary>
        public event EventHandler<EventArgs> SubmitButton_Clicked;
        /// <summary>
        /// Raised with the cancel button as sender, passed through unchanged.
        /// </summary>
        public event EventHandler<EventArgs> CancelButton_Clicked;
        /// <summary>
        /// Read only by createTitleLabel while the constructor runs, so changing it afterwards does
        /// not change the shown title.
        /// </summary>
        public string title;

        /// <summary>
        /// Picker that holds the selected mentions; it is the source for both Mentions and the
        /// mention row.
        /// </summary>
        private MentionContainer _mentionContainer;
        /// <summary>
        /// Row that displays the mentions copied from the picker when Done is pressed.
        /// </summary>
        private LabeledScroller _mentionScroller;
        private Editor _editor;

        /// <summary>
        /// The title must be assigned before setupSubviews, because the title label copies it when
        /// it is created.
        /// </summary>
        public CreateChatterPopup(LUDisposable parentDisposable, string title)
        {
            this.title = title;
            this.Orientation = StackOrientation.Vertical;
            this.BackgroundColor = Setting.Instance.MainBackgroundColor;
            this.Padding = new Thickness(10, 10, 10, 10);
            setupSubviews();

            // Registration comes last, after every subview and handler has been set up.
            parentDisposable.AddDisposable(this);
        }

        ~CreateChatterPopup()
        {
            this.Dispose(false);
        }

        public virtual void Dispose()
        {
            this.Dispose(true);
        }

        public virtual void ManagedDispose()
        {

        }

        public bool IsDisposed { get; set; }

        public int RetainCount { get; set; }

        public LUDisposePool Pool { get; set; }

        private void cancelButton_Clicked(object sender, EventArgs e)
        {
            // Keeps the original sender, unlike the submit event.
            CancelButton_Clicked?.Invoke(sender, e);
        }

        private void submitButton_Clicked(object sender, EventArgs e)
        {
            SubmitButton_Clicked?.Invoke(this, e);
        }

        private async void addPerson_Clicked(object sender, EventArgs e)
        {
            await _mentionContainer.Show();
        }

        /// <summary>
        /// Yields an empty string when the editor is missing or its text is null or empty;
        /// otherwise the text is returned as typed, whitespace included.
        /// </summary>
        public string TextBody()
        {
            return string.IsNullOrEmpty(_editor?.Text as string)?"":_editor.Text;

        }

        /// <summary>
        /// Builds a new list on each call, so callers may change it without affecting the picker.
        /// </summary>
        public List<Mention> Mentions()
        {
            if (_mentionContainer == null)
            {
                return new List<Mention>();
            }

            List<Mention> mentions = new List<Mention>();
            foreach (IDisplayableItem di in _mentionContainer.SelectedMentions)
            {
                // Each selected item must really be a Mention, or this cast throws
                // InvalidCastException.
                mentions.Add((Mention) di);
            }
            return mentions;
        }

        private void setupSubviews()
        {
            View topBar = createTopBar();
            View header = createHeader();
            // The editor is kept in _editor because TextBody reads it later.
            View chatterBody = _editor = createEditor();
            _mentionScroller = createMentionRow();
            // The picker is created after the mention row, which still works because the row's add
            // command looks up _mentionContainer only when it runs.
            _mentionContainer = new MentionContainer(this);

            EventHandler<EventArgs> mentionContainer_SearchCancelButton_Clicked = async (sender, eventArgs) =>
            {
                await _mentionContainer.Hide();
            };
            _mentionContainer.SearchCancelButton_Clicked += mentionContainer_SearchCancelButton_Clicked;
            this.AddDisposable(()=>
            {
                _mentionContainer.SearchCancelButton_Clicked -= mentionContainer_SearchCancelButton_Clicked;
            });

            // Done copies the current selection into the row and redraws its cells before the
            // picker is hidden, so the row already matches when it reappears.
            EventHandler<EventArgs> mentionContainer_DoneButton_Clicked = async (sender, eventArgs) =>
            {
                _mentionScroller.UpdateItems(_mentionContainer.SelectedMentions);
                _mentionScroller.RefreshItemCells();
                await _mentionContainer.Hide();
            };
            _mentionContainer.DoneButton_Clicked += mentionContainer_DoneButton_Clicked;
            this.AddDisposable(()=>
            {
                _mentionContainer.DoneButton_Clicked -= mentionContainer_DoneButton_Clicked;
            });

            // Children are stacked top to bottom in this order, with the picker last.
            Children.Add(topBar);
            Children.Add(header);
            Children.Add(chatterBody);
            Children.Add(_mentionScroller);
            Children.Add(_mentionContainer);

            // Removal requests from the mention row go to the picker, so the picker's selection
            // and the row stay in step.
            _mentionScroller.RemoveItemResponder = _mentionContainer;
        }

        private View createCancelButton()
        {
            LUButton cancelButton = new LUButton()
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.Cancel,
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            // Removing first means the handler can never end up attached twice.
            cancelButton.Clicked -= cancelButton_Clicked;
            cancelButton.Clicked += cancelButton_Clicked;
            this.AddDisposable(()=>
            {
                cancelButton.Clicked -= cancelButton_Clicked;
            });
            return cancelButton;
        }

        private View createSubmitButton()
        {
            LUButton submitButton = new LUButton()
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.Create,
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };

            // Same remove-then-add step as the cancel button, so one click raises one event.
            submitButton.Clicked -= submitButton_Clicked;
            submitButton.Clicked += submitButton_Clicked;

            this.AddDisposable(()=>
            {
                submitButton.Clicked -= submitButton_Clicked;
            });

            return submitButton;
        }

        private View createTitleLabel()
        {
            LULabel titleLabel = new LULabel()
            {
                Text = title,
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            return titleLabel;
        }

        private View createTopBar()
        {
            // A spacer on each side of the title centers it between cancel and create.
            StackLayout topbar = new StackLayout() { Orientation = StackOrientation.Horizontal };
            View cancelButton = createCancelButton();
            View submitButton = createSubmitButton();
            View titleLabel = createTitleLabel();

            topbar.Children.Add(cancelButton);
            topbar.Children.Add(ViewUtil.CreateToolbarExpanderView());
            topbar.Children.Add(titleLabel);
            topbar.Children.Add(ViewUtil.CreateToolbarExpanderView());
            topbar.Children.Add(submitButton);

            return topbar;
        }

        private View createHeader()
        {
            LULabel headerLabel = new LULabel()
            {
                Text = global::Resources.AppResources.Chatter_WhatSayYou,
                TextColor = Setting.Instance.labelTextColor,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            return headerLabel;
        }

        private Editor createEditor()
        {
            // Fixed 300-unit height request, but FillAndExpand lets it take any spare vertical
            // space in the panel.
            Editor chatterBodyView = new Editor
            {
                HeightRequest = (int)300,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Setting.Instance.MainTextColor,
                BackgroundColor = Color.White
            };
            return chatterBodyView;
        }

        private LabeledScroller createMentionRow()
        {
            // The row label is the localized Mentions text followed by a colon.
            LabeledScroller mentionRow = new LabeledScroller(this, global::Resources.AppResources.Mentions + ":");
            mentionRow.IsEditable = true;
            // Async command that opens the picker; it reads _mentionContainer when it is tapped,
            // not when it is built.
            mentionRow.AddItemClicked = new Command(async () =>
            {
                await _mentionContainer.Show();
            });
            return mentionRow;
        }

        private View createAddPersonButton()
        {
            LUButton addPerson = new LUButton()
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.CreateChatterPopup_createAddPersonButton_Add_a_Person,
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            addPerson.Clicked -= addPerson_Clicked;
            addPerson.Clicked += addPerson_Clicked;
            this.AddDisposable(()=>
            {
                addPerson.Clicked -= addPerson_Clicked;
            });
            return addPerson;
        }

        private View createAttachItemButton()
        {
            LUButton attachItem = new LUButton()
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.CreateChatterPopup_createAttachItemButton_Attach_an_Item,
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                WidthRequest = 150,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            return attachItem;
        }

        /// <summary>
        /// Places the add-person and attach buttons side by side, aligned to the bottom of their
        /// slot.
        /// </summary>
        private View createButtonRow()
        {
            StackLayout buttonRow = new StackLayout() { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.End };
            View addPerson = createAddPersonButton();
            View attachItem = createAttachItemButton();

            buttonRow.Children.Add(addPerson);
            buttonRow.Children.Add(attachItem);

            return buttonRow;
        }
    }
}
