/*
 * Defines the picklist page and the cell that renders each of its rows. The page's ListView binds
 * ItemsSource to the view model's ListDataSource, and each row is a string-to-string dictionary.
 * Every cell is given the first entry of the view model's ListFields as its key and shows that
 * key's value from its row. Selecting a row hands the row dictionary to the view model's
 * DidSelectPicklistItem inside the page lock.
 */
using System;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;
using System.Collections.Generic;

namespace xpulsar
{
    /// <summary>
    /// 
    /// </summary>
    public class PicklistCell : LUViewCell
    {
        //---------- PROPERTIES ----------//
        #region PROPERTIES
        LULabel _picklistItemLabel;

        /// <summary>
        /// Dictionary key whose value the cell displays; when it is null or whitespace, the cell
        /// sets no content at all.
        /// </summary>
        public string PicklistItemKey { get; set; }

        #endregion

        //---------- CONSTRUCTOR ----------//
        #region CONSTRUCTOR
        public PicklistCell(LUDisposable parentDisposable) : base(parentDisposable)
        {
            // The label must exist before any binding context arrives, because
            // OnBindingContextChanged writes to it.
            DrawLayout();
        }

        #endregion

        //---------- OVERRIDES ----------//
        #region OVERRIDES

        /// <summary>
        /// 
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            try
            {
                base.OnBindingContextChanged();

                // Anything that is not a string-to-string dictionary yields null here and is
                // skipped the same way as a missing row.
                var record = BindingContext as IDictionary<string, string>;

                // record will not be present during addition of new rows due to contention with deletion
                if (record == null)
                {
                    return;
                }

                var labelText = "";
                
                if (!string.IsNullOrWhiteSpace(PicklistItemKey))
                {
                    // For a row {"ItemName": "Red"} with key ItemName the label shows Red; if the
                    // key is absent, the label keeps whatever text it already had.
                    if (record.TryGetValue(PicklistItemKey, out labelText))
                    {
                        _picklistItemLabel.Text = labelText;
                    }

                    // The label is placed as cell content whenever a key is set, even if that key
                    // was not found in the row.
                    this.SetCellContent(_picklistItemLabel);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so one failing row does not stop the
                // list from rendering.
                log.Error($@"PicklistCell.OnBindingContextChanged() : {e}");
            }

        }

        /// <summary>
        /// 
        /// </summary>
        public override void DrawLayout()
        {
            base.DrawLayout();

            // Plain list-item label sized from the app's main font setting; it fills the cell's
            // width.
            _picklistItemLabel = new LULabel
            {
                Style = Device.Styles.ListItemTextStyle,
                TextColor = LabelTextColor,
                FontSize = Setting.Instance.mainFontSize,
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        #endregion

    }


    //===================================================
    //
    // View for displaying and selecting a picklist item.
    //
    //===================================================
    /// <summary>
    /// 
    /// </summary>
    public class PicklistPage : ListPage, ILockout
    {
        //---------- CONSTRUCTORS ----------//
        #region CONSTRUCTORS
        /// <summary>
        /// 
        /// </summary>
        /// <param name="viewModel"></param>
        public PicklistPage(IPicklistPageViewModel viewModel, bool showNavigatonBar = true) : base(viewModel, showNavigatonBar)
        {
            // This page has no search bar; the top-left Cancel runs the view model's cancelAction.
            _hasSearchBar = false;
            _topBarLeftActionTitle = global::Resources.AppResources.Cancel;
            _topBarLeftAction = viewModel.cancelAction;
        }

        #endregion

        //---------- OVERRIDES ----------//
        #region OVERRIDES

        protected override ListView CreateMainListView()
        {
            var listView = new ListView
            {
                HasUnevenRows = true,
                BindingContext = _viewModel,
                SeparatorColor = Setting.Instance.labelTextColor,
                SeparatorVisibility = SeparatorVisibility.Default,
            };

            listView.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new PicklistCell(this);
                // Only the first list field is shown; PicklistPageViewModel builds a one-entry
                // ListFields from its item name when none is set.
                cell.PicklistItemKey = _viewModel.ListFields[0];
                cell.selectedItems = _viewModel.SelectedItems;
                cell.IsMultiSelect = _viewModel.IsMultiSelect;
                // The tap action is built per cell from the list view and that cell.
                cell.TapAction = TapActionForCell(listView, cell);

                return cell;
            });

            // The binding path names the concrete view model's ListDataSource property, so a bound
            // view model must expose a property with that name.
            listView.SetBinding(
                ListView.ItemsSourceProperty,
                nameof(PicklistPageViewModel.ListDataSource),
                mode: BindingMode.Default
            );

            return listView;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            this.AcquireLock(() =>
            {
                // A cleared selection arrives as null and is ignored.
                if (e.SelectedItem == null)
                {
                    return;
                }

                // The cast assumes every list item is a string-to-string dictionary.
                var item = (IDictionary<string, string>)e.SelectedItem;
                var listViewControl = (ListView)sender;
                
                ((IPicklistPageViewModel)_viewModel).DidSelectPicklistItem(item);
            });
        }

        #endregion

    }
}
