/*
 * A slide-up panel for choosing Chatter mentions: a header holding Cancel, a title and Done above
 * a search bar, with a grouped list of users and groups below it. Submitting the search fetches
 * user suggestions and then group suggestions and stores them in MentionGroups under "Users" and
 * "Groups"; the list is bound to that collection. Tapping a cell toggles selection and keeps three
 * things in step: the cell's flag, the Mention's IsSelected, and SelectedMentions. Show and Hide
 * animate the container's bounds. Every event handler wired during setup is unhooked by a
 * disposable registered on this container, and the container registers itself with the parent
 * disposable it is given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;
using Resources;
using Xamarin.Auth;
using xpulsar.Util;
using Debug = System.Diagnostics.Debug;

namespace xpulsar.Views.Chatter
{
    class MentionContainer : StackLayout, IRemoveItemResponder, LUDisposable
    {
        public bool IsDisplayed;
        /// <summary>
        /// Set on each Show to Y minus 10. Hide adds the 10 back, so the collapsed panel returns to
        /// the Y it had before Show, with zero height.
        /// </summary>
        private double originalY;
        private double maxHeight;
        public StackLayout SearchHeaderContainer;
        public ListView MentionListView;
        public ObservableCollection<MentionGroup> MentionGroups = new ObservableCollection<MentionGroup>();
        /// <summary>
        /// Holds no duplicates, because AddSelectedMention checks Contains first. Entries are
        /// removed through RemoveSelectedMention.
        /// </summary>
        public List<IDisplayableItem> SelectedMentions = new List<IDisplayableItem>();
        
        public event EventHandler<EventArgs> SearchCancelButton_Clicked;

        /// <summary>
        /// Starts collapsed with HeightRequest 0. It registers with the parent so that disposing
        /// the parent also reaches this container.
        /// </summary>
        public MentionContainer(LUDisposable parentDisposable)
        {
            IsClippedToBounds = true;
            Orientation = StackOrientation.Vertical;
            HeightRequest = 0;
            BackgroundColor = Color.White;

            setupSubviews();
            parentDisposable.AddDisposable(this);
        }

        ~MentionContainer()
        {
            LUDisposableExtension.Dispose(this, false);
        }

        public virtual void Dispose()
        {
            LUDisposableExtension.Dispose(this, true);
        }

        public virtual void ManagedDispose()
        {
        }

        public bool IsDisposed { get; set; }

        public int RetainCount { get; set; }

        public LUDisposePool Pool { get; set; }
        
        public event EventHandler<EventArgs> DoneButton_Clicked;

        private void cancelButton_Clicked(object sender, EventArgs e)
        {
            SearchCancelButton_Clicked?.Invoke(sender, e);
        }

        private void doneButton_Clicked(object sender, EventArgs e)
        {
            DoneButton_Clicked?.Invoke(sender, e);
        }
        
        /// <summary>
        /// Called by the remove-item responder. The item must be a Mention, because
        /// RemoveSelectedMention casts it.
        /// </summary>
        public void ItemRemoved(IDisplayableItem item)
        {
            RemoveSelectedMention(item);
        }
        
        public void ItemTapped(IDisplayableItem item)
        {
            log.Debug(item.Name);
        }

        public void AddSelectedMention(IDisplayableItem mention)
        {
            if (SelectedMentions.Contains(mention))
                return;
            SelectedMentions.Add(mention);
        }
        
        /// <summary>
        /// The cast throws InvalidCastException for any other IDisplayableItem. IsSelected is
        /// cleared even when the mention is not in the list.
        /// </summary>
        public void RemoveSelectedMention(IDisplayableItem mention)
        {
            var m = (Mention)mention;
            m.IsSelected = false;
            if (SelectedMentions.Contains(mention))
                SelectedMentions.Remove(mention);
        }

        /// <summary>
        /// Every existing group whose name matches is cleared and refilled in place, so repeated
        /// searches keep group order. Example: the first search appends Users and then Groups, and
        /// a second search replaces their contents. Only when no group matches is a new one
        /// appended. An empty list still leaves an empty group.
        /// </summary>
        public void addMentionsFromList(List<Mention> mentionsToAdd, string groupName)
        {            
            bool existing = false;
            foreach (var mg in MentionGroups)
            {
                if (mg.GroupName == groupName)
                {
                    mg.Clear();
                    addMentionsToGroup(mentionsToAdd, mg);                    
                    existing = true;
                }
            }
            if (existing)
                return;
            
            MentionGroup mgroup = new MentionGroup();
            mgroup.GroupName = groupName;
            addMentionsToGroup(mentionsToAdd, mgroup);
            MentionGroups.Add(mgroup);
        }
        
        private void addMentionsToGroup(List<Mention> mentionsToAdd, MentionGroup group)
        {
            foreach (Mention s in mentionsToAdd)
            {
                group.Add(s);
            }
        }
        
        /// <summary>
        /// IsDisplayed is set to false before awaiting the 250 ms animation, so a second call made
        /// during the animation returns early. Only the header height is reset; the list keeps its
        /// last HeightRequest while the container shrinks to zero height.
        /// </summary>
        public async Task Hide()
        {
            if (!IsDisplayed)
            {
                return;
            }
            this.SearchHeaderContainer.HeightRequest = 0;
            this.SearchHeaderContainer.WidthRequest = this.Width;
            MentionListView.WidthRequest = this.Width;
            IsDisplayed = false;
            var rect = new Rectangle(this.X, originalY+10, this.Width, 0);
            await this.LayoutTo(rect, 250, Easing.CubicOut);
        }

        /// <summary>
        /// The panel grows upward so that its bottom stays at the current Y and its top sits 10
        /// units from the parent's top. Example: with Y = 500, maxHeight is 490 and the rectangle
        /// runs from y = 10 to y = 500.
        /// </summary>
        public async Task Show()
        {
            if (IsDisplayed)
            {
                return;
            }
            this.SearchHeaderContainer.HeightRequest = 80;
            this.SearchHeaderContainer.WidthRequest = this.Width;
            // Leaves room for the 80-unit header inside the expanded height. With Y = 500, the
            // list gets 500 - 10 - 80 = 410.
            MentionListView.HeightRequest = this.Y - 10 - this.SearchHeaderContainer.HeightRequest;
            MentionListView.WidthRequest = this.Width;
            IsDisplayed = true;
            originalY = this.Y - 10;
            maxHeight = this.Y - 10;
            var rect = new Rectangle(this.X, this.Y - maxHeight, this.Width, maxHeight);
            await this.LayoutTo(rect, 250, Easing.CubicOut);
        }
        
        private void setupSubviews()
        {
            // Added in this order so the header sits above the list in the vertical stack.
            SearchHeaderContainer = createSearchBarContainer();
            MentionListView = createMentionListView();
            Children.Add(SearchHeaderContainer);
            Children.Add(MentionListView);
        }

        private StackLayout createSearchBarContainer()
        {
            var container = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HeightRequest = 0,
                BackgroundColor = Color.White
            };
            var titleRow = createTitleRow();
            var searchBarRow = createSearchBarRow();
            container.Children.Add(titleRow);
            container.Children.Add(searchBarRow);
            return container;
        }

        private StackLayout createTitleRow()
        {
            var titleRow = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };

            var c = createCancelSearchButton();
            var m = createMentionTitleLabel();
            var d = createDoneButton();
            titleRow.Children.Add(c);
            titleRow.Children.Add(m);
            titleRow.Children.Add(d);
            return titleRow;
        }

        private View createCancelSearchButton()
        {
            var cancelButton = new LUButton
            {
                ParentDisposable = this,
                Text = AppResources.Cancel,
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.End,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            // Removing the handler before adding it keeps it from being attached twice. The
            // registered disposable detaches it when the container is disposed.
            cancelButton.Clicked -= cancelButton_Clicked;
            cancelButton.Clicked += cancelButton_Clicked;
            this.AddDisposable(() =>
            {
                cancelButton.Clicked -= cancelButton_Clicked;
            });

            return cancelButton;
        }

        private View createDoneButton()
        {
            var doneButton = new LUButton
            {
                ParentDisposable = this,
                Text = AppResources.Done,
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            // Same detach-then-attach pattern as the Cancel button, so Done raises
            // DoneButton_Clicked once per click.
            doneButton.Clicked -= doneButton_Clicked;
            doneButton.Clicked += doneButton_Clicked;
            this.AddDisposable(() =>
            {
                doneButton.Clicked -= doneButton_Clicked;
            });

            return doneButton;
        }

        private View createMentionTitleLabel()
        {            
            var title = new CustomRenderedControls.LULabel()
            {
                Text = AppResources.AddAMention,
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                BackgroundColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            return title;
        }

        private View createSearchBarRow()
        {
            var searchBarRow = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White
            };
            var s = createMentionSearchBar();
            searchBarRow.Children.Add(s);
            return searchBarRow;
        }

        private View createMentionSearchBar()
        {
            var mentionSearchBar = new LUSearchBar()
            {
                Placeholder = AppResources.Chatter_UserOrGroupToMention,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Runs when the search is submitted. The two lookups run one after the other, and both
            // groups are updated only after both have finished, with Users before Groups.
            mentionSearchBar.SearchCommand = new Command(async () =>
            {                
                var userSuggestions = await MentionUtil.UserSuggestionsForString(mentionSearchBar.Text);
                var groupSuggestions = await MentionUtil.GroupSuggestionsForString(mentionSearchBar.Text);
                addMentionsFromList(userSuggestions, "Users");
                addMentionsFromList(groupSuggestions, "Groups");
            });

            return mentionSearchBar;
        }

        private ListView createMentionListView()
        {
            // Group headers show MentionGroup.GroupName. Each item cell binds CellBGColor and
            // AtName from its Mention, so a Mention's selection look comes from that bound colour.
            var mlv = new ListView
            {
                HeightRequest = 0,
                MinimumHeightRequest = 0,
                BackgroundColor = Color.FromRgb(0.25,0.25,0.25),
                RowHeight = 40,
                IsGroupingEnabled = true,
                GroupDisplayBinding= new Binding("GroupName"),
                ItemTemplate = new DataTemplate(() =>
                {
                    
                    var mentionCell = new StackLayout()
                    {
                        Padding = new Thickness(10, 0),
                    };
                    mentionCell.SetBinding(BackgroundColorProperty, "CellBGColor");
                    var label = new CustomRenderedControls.LULabel
                    {
                        TextColor = Color.White,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                    };
                    label.SetBinding(Label.TextProperty, "AtName");
                    mentionCell.Children.Add(label);
                    
                    // IsSelected on the cell starts false. It is tracked per cell, apart from the
                    // ListView's own SelectedItem.
                    var viewCell = new SelectableViewCell()
                    {
                        View = mentionCell 
                    };
                    viewCell.IsSelected = false;
                    // The template runs once for each cell it builds, so a new unsubscribe action
                    // is registered for every cell created. These actions build up until the
                    // container is disposed.
                    viewCell.Tapped += MentionCell_Tapped;
                    
                    this.AddDisposable(() =>
                    {
                        viewCell.Tapped -= MentionCell_Tapped;
                    });
                    
                    return viewCell;
                })
            };
            // Because ItemsSource is the ObservableCollection itself, groups added by
            // addMentionsFromList appear without resetting the source.
            mlv.BindingContext = this;
            mlv.ItemsSource = MentionGroups;
            EventHandler<ItemTappedEventArgs> mlv_ItemTapped = (sender, e) =>
            {
                if (e.Item == null)
                {
                    return; //ignore tap on group header (iOS)
                }
                var item = (ListView)sender;
                // Clearing SelectedItem removes the ListView's built-in highlight, so selection
                // shows only through the cell's bound background colour.
                item.SelectedItem = null;//dis-select all items
            };
            mlv.ItemTapped += mlv_ItemTapped;
            this.AddDisposable(() =>
            {
                mlv.ItemTapped -= mlv_ItemTapped;
            });
            return mlv;
        }

        /// <summary>
        /// The toggle follows the cell's own flag, not the Mention's. The cell's BindingContext
        /// must be a Mention, or the cast throws. Example: a first tap sets both flags true and
        /// adds the mention; a second tap clears both and removes it.
        /// </summary>
        private void MentionCell_Tapped(object sender, EventArgs e)
        {
            var cell = (SelectableViewCell) sender;
            var mention = (Mention) cell.BindingContext;
            if (cell.IsSelected)
            {
                cell.IsSelected = false;
                mention.IsSelected = false;
                this.RemoveSelectedMention(mention);
            }
            else
            {
                cell.IsSelected = true;
                mention.IsSelected = true;
                this.AddSelectedMention(mention);
            }
        }
    }
}
