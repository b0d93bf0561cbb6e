/*
 * A side panel that lists records of a configurable Salesforce object type so the user can turn
 * one into a calendar event. The constructor reads the allowed types from settings and fills a
 * picker with those the current session has. It then builds the list for the first type; picking
 * another type rebuilds the list through SetupViewList with a fresh view model. Tapping a row
 * opens the record's detail page, and a context action asks for a date and time and opens a
 * prefilled Event creation page. Event handlers are detached when the session or the current view
 * model is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Salesforce;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;
using Resources;

namespace xpulsar.Views.Controls
{
	public class CalendarDragDropList : StackLayout, ILockout
	{
		LUPicker TypePicker { get; }
		/// <summary>
		/// Lets OnParentSet reset the picker's selection only the first time a parent is set.
		/// </summary>
		bool TypePickerProperlySetupBecauseApparentXamarinBugFIXMERemoveEventually { get; set; }
		string SelectedObjectType { get; set; }
		string DefaultEventRecordType { get; set; }
		IResultsController ResultsCXR { get; }
		ContentView MainView { get; }
		CalendarDragDropListViewModel ViewModel { get; set; }
		LUSearchBar SearchBar { get; }
		LUDisposable ParentDisposable => App.currentSession;

		bool _nextCellShouldBeLighter;
		/// <summary>
		/// Each read flips the stored flag and returns the new value, so successive reads give
		/// true, false, true and so on. The flag lives on the control and carries over between list
		/// rebuilds.
		/// </summary>
		bool NextCellShouldBeLighter
		{
			get
			{
				_nextCellShouldBeLighter = !_nextCellShouldBeLighter;
				return _nextCellShouldBeLighter;
			}
		}

		public static bool IsDnDListEnabled()
		{
			var objectsString = "";
			// The feature counts as enabled only when the setting is found and holds non-blank
			// text.
			var success = Setting.Instance.GetSetting(Setting.kPulsarSettingCalendarDayViewDragDropObjects, ref objectsString);
			return success && !String.IsNullOrWhiteSpace(objectsString);
		}

		public CalendarDragDropList(double width)
		{
			// Setup stuff
			{
				Padding = 0;
				Margin = 0;
				Orientation = StackOrientation.Vertical;
				WidthRequest = width;

				MainView = new ContentView() {
					Padding = 0,
					Margin = 0,
					Content = new BoxView()
				};
				TypePicker = new LUPicker() {
					ButtonColor = Color.Transparent,
					TextColor = Setting.Instance.colorForLinks,
					HorizontalTextAlignment = TextAlignment.Start,
					CornerRadius = 0,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Start,
					AutomationId = "DragDrop_Picker",
				};

				EventHandler TypePicker_SelectedIndexChanged = (s, e) => {
					int index = TypePicker.SelectedIndex;
					// An out-of-range index yields an empty type, which makes SetupViewList return
					// without rebuilding.
					SelectedObjectType = (index >= 0 && index < TypePicker.Items.Count) ? TypePicker.Items[index] : String.Empty;
					SearchBar.Text = "";
					SetupViewList(width);
				};
				TypePicker.SelectedIndexChanged += TypePicker_SelectedIndexChanged;
				// These handlers are removed when the current session is disposed, not when this
				// control goes away.
				ParentDisposable.AddDisposable(() => {
					TypePicker.SelectedIndexChanged -= TypePicker_SelectedIndexChanged;
				});

				SearchBar = new LUSearchBar()
				{
					BackgroundColor = Setting.Instance.PulsarBlueColor,
					AndroidFrameBackgroundColor = Setting.Instance.PulsarBlueColor,
					AndroidMagnifyingGlassColor = Setting.Instance.MainBackgroundColor,
					AndroidHideDefaultMagnifyingIcon = true
				};
				EventHandler searchBar_SearchButtonPressed = (s, e) => 
				{
					string text = SearchBar.Text != null ? SearchBar.Text : "";
					ViewModel.SearchButtonPressed(text);
				};
				EventHandler<FocusEventArgs> searchBar_Unfocused = (s, e) =>
				{
					string text = SearchBar.Text;
					text = text?.Trim();
					// Null text gives a null length, which is not 0, so the search is cleared only
					// for non-null text that is empty after trimming.
					if (text?.Length == 0)
					{
						ViewModel.ClearSearchIfNecessary();
					}
				};
				SearchBar.SearchButtonPressed += searchBar_SearchButtonPressed;
				SearchBar.Unfocused += searchBar_Unfocused;
				ParentDisposable.AddDisposable(() => {
					SearchBar.SearchButtonPressed -= searchBar_SearchButtonPressed;
					SearchBar.Unfocused -= searchBar_Unfocused;
				});
				Children.Add(SearchBar);
				Children.Add(TypePicker);
				Children.Add(MainView);
				// This index is set before the picker has items; the first list is built
				// explicitly further down, and OnParentSet sets the index again.
				TypePicker.SelectedIndex = 0;

				// Setup object list
				List<string> goodObjectNames = new List<string>();
				{
					string objectsString = null;
					var success = Setting.Instance.GetSetting(Setting.kPulsarSettingCalendarDayViewDragDropObjects, ref objectsString);
					ErrorUtil.LUAssert(success, "Assertion failure");
					StringUtil.ParseStringToList(objectsString, out goodObjectNames, true, true);
					// Names are normalised to canonical case and then kept only if the session's
					// SfSub reports that object; a null SfSub drops every name.
					goodObjectNames = new List<string>(goodObjectNames.Select(X => X.ToCanonicalCase()));
					goodObjectNames = new List<string>(goodObjectNames.Where(X => App.currentSession.SfSub?.haveSObject(X) ?? false));
				}

				TypePicker.Items.Clear();
				foreach (var goodObjectName in goodObjectNames)
				{
					TypePicker.Items.Add(goodObjectName);
				}
			}

			string defaultRecordTypeId = null;
			// The default record type is stored only when the setting read succeeds; otherwise it
			// stays null and new events get no RecordTypeId.
			bool temp = Setting.Instance.GetSetting(Setting.kPulsarSettingCalendarDayViewDragDropDefaultEventRecordType, ref defaultRecordTypeId);
			if(temp)
				DefaultEventRecordType = defaultRecordTypeId;
			SelectedObjectType = TypePicker.Items.Count > 0 ? TypePicker.Items[0] : String.Empty;
			SetupViewList(width);
			// With no usable object types, the whole panel is hidden.
			IsVisible = TypePicker.Items.Count > 0;
		}

		void SetupViewList(double width)
		{
			var typeName = SelectedObjectType;
			if (String.IsNullOrWhiteSpace(typeName))
			{
				return;
			}

			// Dispose of old list CXR's
			var oldViewModel = ViewModel;
			// The new view model is assigned before the old one is disposed, and disposing the old
			// one detaches the row handlers registered on it.
			ViewModel = new CalendarDragDropListViewModel(typeName);
			oldViewModel?.Dispose();

			// Create new ones, and bind CXR's to ListView
			var listView = new LUListView()
			{
				HasUnevenRows = true,
				SeparatorColor = Setting.Instance.labelTextColor,
				SeparatorVisibility = SeparatorVisibility.None,
				AutomationId = "ListView_DragDrop",
				BindingContext = ViewModel,
				WidthRequest = width
			};
			listView.ItemTemplate = new DataTemplate(() => {
				// Rows alternate between a lighter shade and the main background in the order the
				// template creates them.
				var cell = new CalDnDListCell() {
					BackgroundColor = NextCellShouldBeLighter ? ViewUtil.ShadeLighter(Setting.Instance.MainBackgroundColor) : Setting.Instance.MainBackgroundColor
				};
				EventHandler cell_Tapped = async (s, e) => {
					var controller = await ViewUtil.DetailPageForObject(cell.WhatId);
					await xpulsar.Navigation.LUNavigation.PushAsync(controller);
				};
				var addToTimelineMenuItem = new MenuItem()
				{
					Text = AppResources.CalendarDragDropList_SetupViewList_Add_to_calendar___,
					IsDestructive = true
				};
				EventHandler addToTimelineMenuItem_Clicked = async (s, e) => 
				{
					ErrorUtil.LUAssert(cell.WhatId != null, "Assertion failure");
					async void callback(string fieldName, string sfTime, DateTime rawDate)
					{
						// The chosen Salesforce time is kept in UTC, which the model's setters
						// require; the meeting always lasts one hour, e.g. 14:00 to 15:00.
						DateTime startTime = DateUtil.getDateTimeFromSalesforceDateTime(sfTime);
						var eventModel = new EventModel()
						{
							StartDate = startTime,
							EndDate = startTime.AddHours(1),
							Name = String.Format(AppResources.CalendarDragDropList_SetupViewList__0__meeting, cell.Name),
							WhatId = cell.WhatId
						};
						if (DefaultEventRecordType != null)
						{
							eventModel.RecordTypeId = DefaultEventRecordType;
						}
						// Opens the Event layout in create mode, prefilled from the model's
						// dictionary.
						await ViewUtil.PushDetailPageForObject(null, "Event", eventModel.ToDictionary(), false, SFLayoutMode.LayoutModeCreate);
					}
					// The popup starts from a Salesforce date-time built from today. Its dismiss
					// action hides the popup, and choosing a value runs callback.
					var datePopup = new DatePopup(DateUtil.getSalesforceDateTimeFromToday(), () => Calendar.Instance.HidePopup(), callback,
						"datetime", "", string.Format(AppResources.CalendarDragDropList_SetupViewList_Add__0__to_Calendar, cell.Name));
					await Calendar.Instance.ShowPopup(datePopup);
				};
				cell.Tapped += cell_Tapped;
				addToTimelineMenuItem.Clicked += addToTimelineMenuItem_Clicked;
				// These handlers are registered on the view model that is current when the row is
				// created, so the next SetupViewList disposal unhooks them.
				ViewModel.AddDisposable(() => {
					cell.Tapped -= cell_Tapped;
					addToTimelineMenuItem.Clicked -= addToTimelineMenuItem_Clicked;
				});

				cell.ContextActions.Add(addToTimelineMenuItem);
				return cell;
			});
			// Rows come from the view model's ListDataSource property through the list's binding
			// context.
			listView.SetBinding(ListView.ItemsSourceProperty, "ListDataSource");

			MainView.Content = listView;
			// The first list view is loaded off the UI thread, and any failure is logged rather
			// than rethrown.
			Task.Run(async () =>
			{
				try
				{
					await ViewModel.LoadListViewIndex(0);
				}
				catch (Exception ex)
				{
					log.Error($"Caught exception loading list view : {ex}");
				}
			});
		}

		protected override void OnParentSet()
		{
			base.OnParentSet();
			if (!TypePickerProperlySetupBecauseApparentXamarinBugFIXMERemoveEventually)
			{
				TypePickerProperlySetupBecauseApparentXamarinBugFIXMERemoveEventually = true;
				TypePicker.SelectedIndex = 0;
			}
		}
	}
}
