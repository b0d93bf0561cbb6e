/*
 * Builds a horizontally scrolling strip of item cells, optionally preceded by a text label.
 * LabeledScroller puts a label beside a HorizontalScroller and forwards editing mode, items, the
 * remove responder and the add command to it. HorizontalScroller owns the item collection, and on
 * every RefreshItemCells it discards its cells and builds new ones, leading with a "+" cell when
 * editable. Each DisplayableItemLayout shows one item's name and, when deletable, an "X" button.
 * Its tap and delete events pass the cell itself as sender, so the scroller can recover the item
 * and notify the IRemoveItemResponder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using xpulsar.Util;
using xpulsar.CustomRenderedControls;

namespace xpulsar.Views
{
    /// <summary>
    /// A label of fixed width 150 followed by the scroller, laid out side by side; most members
    /// simply delegate to the inner scroller.
    /// </summary>
    public class LabeledScroller : StackLayout,LUDisposable
	{
        private String _labelString;

        private HorizontalScroller _scroller;
        /// <summary>
        /// createSubviews runs before registering with the parent, so _scroller exists for every
        /// property below once construction finishes.
        /// </summary>
        public LabeledScroller(LUDisposable parentDisposable, String labelString)
        {
            this.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
            this._labelString = labelString;
            createSubviews();
            parentDisposable.AddDisposable(this);
        }

        /// <summary>
        /// The finalizer passes false so that the Dispose overload taking a flag can tell
        /// finalization apart from an explicit Dispose call.
        /// </summary>
        ~LabeledScroller()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
        public virtual void ManagedDispose()
        {
        }

        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }

        private IRemoveItemResponder _removeItemResponder;
        public IRemoveItemResponder RemoveItemResponder {
            get {
                return _removeItemResponder;    
            }
            // The value is stored here as well as pushed to the scroller, so the getter keeps
            // returning what callers assigned.
            set {
                _removeItemResponder = value;
                if(this._scroller != null) {
                    _scroller.RemoveItemResponder = value;
                }
            }
        }

        public bool IsEditable
        {
            get
            {
                return _scroller.IsEditable;
            }
            set
            {
                // Returning early when nothing changes avoids discarding and rebuilding every
                // cell.
                if (_scroller.IsEditable == value)
                {
                    return;
                }
                // The flag must be set before the refresh, because RefreshItemCells and each new
                // cell read IsEditable to decide on the "+" cell and the "X" buttons.
                _scroller.IsEditable = value;
                _scroller.RefreshItemCells();
            }
        }

        /// <summary>
        /// This only replaces the scroller's item list; the visible cells stay stale until
        /// RefreshItemCells is called.
        /// </summary>
        public void UpdateItems(List<IDisplayableItem> items)
        {
            this._scroller.UpdateItems(items);
        }

        public void RefreshItemCells()
        {
            _scroller.RefreshItemCells();
        }

        /// <summary>
        /// Write-only, because the scroller reads its own AddItemClicked when the "+" button is
        /// pressed.
        /// </summary>
        public Command AddItemClicked {
            set
            {
                _scroller.AddItemClicked = value;
            }
        }

        private void createSubviews()
        {
            View labelWrapper = createLabelWrapper();
            _scroller = createScroller();
            this.Children.Add(labelWrapper);
            this.Children.Add(_scroller);
        }


        private View createLabelWrapper()
        {
            // Height 50 minus bottom padding 20 leaves 30 for the label, matching the 30-high item
            // labels so the rows line up.
            var content = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 20),
                HeightRequest = 50
            };

            View label = createLabel();
            content.Children.Add(label);

            return content;
        }

        View createLabel()
        {
            LULabel label = new LULabel
            {
                Text = this._labelString,
                TextColor = Setting.Instance.MainTextColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 150,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            return label;
        }

        HorizontalScroller createScroller()
        {
            // Passing this makes the scroller's lifetime part of this view's disposables.
            var scroller = new HorizontalScroller(this);
            // With no items and IsEditable false at this point, the refresh leaves the content
            // empty.
            scroller.RefreshItemCells();
            return scroller;
        }
	}


    /// <summary>
    /// Holds the items in _items and displays them as a horizontal row of cells inside _content.
    /// </summary>
    public class HorizontalScroller : ScrollView,LUDisposable
    {
        /// <summary>
        /// A plain field: changing it has no effect on screen until RefreshItemCells rebuilds the
        /// cells.
        /// </summary>
        public bool IsEditable;

        public Command AddItemClicked { get; set; }
        public Command ItemRemoved;

        private StackLayout _content;
        private ObservableCollection<IDisplayableItem> _items = new ObservableCollection<IDisplayableItem>();
        private LUButton addItemButton;

        private IRemoveItemResponder _removeItemResponder;
        public IRemoveItemResponder RemoveItemResponder {
            get {
                return _removeItemResponder;
            }
            set
            {
                _removeItemResponder = value;
            }
        }


        public HorizontalScroller(LUDisposable parentDisposable)
        {
            this.Orientation = Xamarin.Forms.ScrollOrientation.Horizontal;
            createSubviews();
            parentDisposable.AddDisposable(this);
        }
        ~HorizontalScroller()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
        public virtual void ManagedDispose()
        {
        }

        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }

        /// <summary>
        /// The sender must be a DisplayableItemLayout, which is guaranteed because only cells raise
        /// DeleteItem_Clicked with themselves as sender.
        /// </summary>
        void DeleteItemButton_Clicked(object sender, EventArgs eventArgs)
        {
            DisplayableItemLayout cell = sender as DisplayableItemLayout;
            // The item is removed before the refresh so that its cell is left out of the rebuilt
            // row; the responder is told after removal.
            _items.Remove(cell._item);
            if (RemoveItemResponder != null) { 
                RemoveItemResponder.ItemRemoved(cell._item);
            }
            RefreshItemCells();
        }

        /// <summary>
        /// Taps are dropped silently when no responder has been set.
        /// </summary>
        void Item_Tapped(object sender, EventArgs eventArgs)
        {
            if (RemoveItemResponder != null)
            {
                DisplayableItemLayout cell = sender as DisplayableItemLayout;
                RemoveItemResponder.ItemTapped(cell._item);
            }   
        }

        /// <summary>
        /// Copies the elements one by one, so later changes to the caller's list do not reach
        /// _items.
        /// </summary>
        public void UpdateItems(List<IDisplayableItem> items)
        {
            _items.Clear();
            foreach(IDisplayableItem item in items)
            {
                _items.Add(item);
            }
        }

        public void RefreshItemCells()
        {
            // Each refresh creates fresh cells and fresh handler subscriptions instead of reusing
            // the existing views.
            _content.Children.Clear();
            // The "+" cell always comes first, ahead of the items, e.g. two items in edit mode
            // give three children: "+", item 1, item 2.
            if (IsEditable) {
                _content.Children.Add(createAddItemCell());
            }
            foreach (IDisplayableItem item in _items)
            {
                DisplayableItemLayout itemCell = createItemCell(item);
                // Subscriptions are attached here rather than in createItemCell, so every rebuilt
                // cell reports back to this scroller.
                itemCell.DeleteItem_Clicked += DeleteItemButton_Clicked;
                itemCell.Item_Tapped += Item_Tapped;
                _content.Children.Add(itemCell);
            }
        }


        private void createSubviews()
        {
            _content = createContentContainer();
            this.Content = _content;
        }

        /// <summary>
        /// Sets _content itself and also returns it, so createSubviews assigns the same instance
        /// twice.
        /// </summary>
        private StackLayout createContentContainer()
        {
            _content = new StackLayout()
            {
                Orientation = Xamarin.Forms.StackOrientation.Horizontal
            };
            return _content;
        }

        private DisplayableItemLayout createItemCell(IDisplayableItem item)
        {
            // The cell gets the current IsEditable value as its delete permission, which fixes
            // whether it has an "X" button until the next refresh.
            DisplayableItemLayout cell = new DisplayableItemLayout(this, item, IsEditable);
            
            return cell;
        }

        /// <summary>
        /// A new button is created on every refresh and stored in addItemButton, replacing the
        /// previous one.
        /// </summary>
        private View createAddItemCell()
        {
            var wrapper = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0, 0, 20),
                HeightRequest = 50
            };
            this.addItemButton = new LUButton
            {
                ParentDisposable = this,
                BackgroundColor = Color.White,
                Text = "+",
                FontSize = 24,
                TextColor = Setting.Instance.PulsarBlueColor,
                HeightRequest = 40
            };
            EventHandler addItemButton_Clicked = (sender, e) =>
            {
                // AddItemClicked is read at click time, so a command assigned after the refresh
                // still takes effect.
                if (AddItemClicked != null)
                {
                    AddItemClicked.Execute(null);
                }
            };
            this.addItemButton.Clicked -= addItemButton_Clicked;
            this.addItemButton.Clicked += addItemButton_Clicked;
            // The unsubscription is deferred until this scroller is disposed, through the same
            // disposal mechanism used for child views.
            this.AddDisposable(() =>
            {
                this.addItemButton.Clicked -= addItemButton_Clicked;
            });
            wrapper.Children.Add(this.addItemButton);
            return wrapper;
        }
    }

    /// <summary>
    /// One item cell: a blue wrapper holding the item's name and, when deletable, an "X" button.
    /// </summary>
    public class DisplayableItemLayout : StackLayout,LUDisposable
    {
        public LUButton DeleteButton;
        public IDisplayableItem _item;
        public bool CanDelete;

        public event EventHandler DeleteItem_Clicked;

        public event EventHandler Item_Tapped;

        public DisplayableItemLayout(LUDisposable parentDisposable, IDisplayableItem item, bool canDelete)
        {
            this._item = item;
            this.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
            this.Padding = new Thickness(0, 0, 0, 20);
            this.HeightRequest = 50;
            // CanDelete has to be set before createSubviews, which reads it to decide whether to
            // build the delete button.
            this.CanDelete = canDelete;
            // Taps anywhere on the cell are caught by this recognizer and re-raised as
            // Item_Tapped.
            TapGestureRecognizer tapRecognizer = new TapGestureRecognizer();
            tapRecognizer.Tapped -= TapRecognizer_Tapped;
            tapRecognizer.Tapped += TapRecognizer_Tapped;
            this.AddDisposable(() =>
            {
                tapRecognizer.Tapped -= TapRecognizer_Tapped;
            });
            this.GestureRecognizers.Add(tapRecognizer);
            createSubviews();
            // Registered with the parent last, after the cell is fully built.
            parentDisposable.AddDisposable(this);
        }
        ~DisplayableItemLayout()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
        public virtual void ManagedDispose()
        {
        }

        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }

        void TapRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Item_Tapped != null)
            {
                // The cell passes itself as sender, replacing the recognizer, because
                // HorizontalScroller casts the sender back to DisplayableItemLayout to read _item.
                Item_Tapped(this, e);
            }
        }

        void delete_Clicked(object sender, EventArgs args)
        {
            // The item is marked unselected before listeners hear about the deletion, so
            // responders see it already cleared.
            this._item.IsSelected = false;
            if (DeleteItem_Clicked != null) {
                DeleteItem_Clicked(this, args);
            }

        }

        /// <summary>
        /// The label always comes first and the optional delete button follows it inside the single
        /// wrapper.
        /// </summary>
        private void createSubviews()
        {
            View label = createLabel();
            if (CanDelete)
            {
                DeleteButton = createButton();
            }
            var wrapper = createWrapper();
            wrapper.Children.Add(label);
            if (CanDelete) {
                wrapper.Children.Add(DeleteButton);
            }
            this.Children.Add(wrapper);
        }

        private StackLayout createWrapper()
        {
            var content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                Padding = new Thickness(10,0,0,0)
            };
            return content;
        }


        View createLabel()
        {
            // WidthRequest 250 keeps every cell the same width whatever the name length, and
            // HeightRequest 30 fits the 50 height minus 20 bottom padding.
            LULabel label = new LULabel
            {
                Text = this._item.Name,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = 250,
                HeightRequest = 30
            };

            return label;
        }

        LUButton createButton()
        {
            // Besides being returned, the button is also stored in DeleteButton, and
            // createSubviews assigns the same instance again.
            DeleteButton = new LUButton {
                ParentDisposable = this,
                Text = "X",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center

            };
            DeleteButton.Clicked -= delete_Clicked;
            DeleteButton.Clicked += delete_Clicked;
            // The disposal callback reads the DeleteButton field when it runs, so it detaches from
            // whichever button the field holds at that time.
            this.AddDisposable(() =>
            {
                DeleteButton.Clicked -= delete_Clicked;
            });
            return DeleteButton;
        }
    }
}
