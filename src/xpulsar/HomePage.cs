/*
 * Builds the home screen as a grid of tab buttons for the selected app. Around the grid it places
 * a top bar with an app picker and optional search, a bottom toolbar, an optional background image
 * and an optional sync progress banner. The tab list comes from the view model and is compared to
 * the current list. Only a changed list triggers RegenerateTabGrid, which rebuilds rows on the
 * main thread under _tabListLock. Each button's StyleId ends in its tab index, which the click
 * handler parses to find the TabItem. Document tabs then download with a progress bar, and other
 * tabs go to HomePageExtension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;
using xpulsar.UIHelpers;
using Xamarin.Forms;
using NodaTime;
using Math = System.Math;
using Timer = System.Timers.Timer;
using ZXing;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using System.Threading;
using xpulsar.Views.Controls;
using xpulsar.OnlineStatus;
using xpulsar.Navigation;
using xpulsar.Views;

namespace xpulsar
{
    /// <summary>
    /// Landing page that displays the buttons for each tab. It has no model (BindingContext) other than Setting.Instance
    /// </summary>
    public class HomePage : ContentPage, IHomePage, IPopupList, LUDisposable, IDisposable, ILockout, IMessageObserver, ICoalesceSizeAllocated
    {
		public Size PageSize { get; set; }
		public bool SizeChangeRequested { get; set; }
		/// <summary>
		/// One column takes CELL_WIDTH + CELL_SPACING = 128 units, so a screen 800 wide gives (800
		/// - 20) / 128 = 6 columns.
		/// </summary>
		private const double CELL_WIDTH = 120;
		private const double CELL_SPACING = 8;

		// adding GRID_PADDING was done just to make things seem more spread out. As a result, make sure to add GRID_PADDING /2 to the six presented for container width, so the number of containers isnt recalculated (would lead to one fewer on iPad Pro 12)
		private const double GRID_PADDING = 10;
		public bool FirstLaunch { get; set; }
		private IHomePageViewModel _viewModel;
		public IHomePageViewModel HomePageModel => _viewModel;
		public bool IsStandardHome => true;
		/// <summary>
		/// Guards _tabList, which MaybeUpdateTabList replaces and which RegenerateTabGrid,
		/// CalculateGridDimensions and tabButton_Clicked read, possibly from different threads.
		/// </summary>
		object _tabListLock = new object();
		private List<TabItem> _tabList;
		public EventHandler AppButton_Clicked { get; private set; }
		/// <summary>
		/// Maps each tab to its button so ReloadTabImage can repaint one button. RegenerateTabGrid
		/// swaps in a whole new dictionary rather than editing this one.
		/// </summary>
		private IReadOnlyDictionary<TabItem, LUTabButton> TabButtons { get; set; }
		private StackLayout TabGrid { get; set; }
		private SyncProgressView SyncProgressView { get; set; }
		public OnlineStatusButton OnlineStatusButton { get; set; }
		private LUButton SyncBadge { get; set; }
		public xpulsar.Views.Controls.PopupLayout PopupList { get; set; }
		public LUPopupBackground PopupBackground { get; private set; }
		private HomePageBottomToolbar BottomToolbar { get; }

		/// <summary>
		/// TabGrid and the empty _tabList must exist before MaybeUpdateTabList runs, because the
		/// grid rebuild it queues reads both. If the first tab list is empty the counts match and
		/// no rebuild is queued.
		/// </summary>
		public HomePage(IHomePageViewModel viewModel)
		{
			NavigationPage.SetHasNavigationBar(this, false);
			FirstLaunch = true;
			AppButton_Clicked = _appPickerButton_Clicked;
			TabButtons = new Dictionary<TabItem, LUTabButton>();
			
			_viewModel = viewModel;

			//add menubuttons for each class   
			_viewModel.SetReloadFunc(ReloadTabImage);

			_tabList = new List<TabItem>();
			TabGrid = new StackLayout()
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				Orientation = StackOrientation.Vertical,
				Padding = 0,
				Margin = 0,
				Spacing = 0
			};

			string appName = Setting.Instance.GetDefaultAppName();
			MaybeUpdateTabList(appName);

			LUButton pickButton = new LUButton()
			{
				ParentDisposable = this,
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.End,
				BackgroundColor = Color.Transparent,
				Text = "[" + _viewModel.GetCurrentAppName() + "]",
				AutomationId = "Button_AppPicker",
                FontSize = Setting.Instance.labelFontSize
            };
			
			
			pickButton
				.Clicked += _appPickerButton_Clicked;
			
			var topToolbarRow = new Grid()
			{
				RowDefinitions =
				{
					new RowDefinition() {Height = new GridLength(1, GridUnitType.Auto)},
				},
				ColumnDefinitions =
				{
					new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Star)},
					new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Auto)},
				},
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Setting.Instance.PulsarBlueColor
			};

			// A BoxView fills the first toolbar column when global search is off, so the picker
			// button stays in the right-hand Auto column.
			View searchButton = new BoxView();

			// Starts false and is passed by ref, so this value stands unless the settings lookup
			// overwrites it.
			bool enableGlobalSearch = false;
			Setting.Instance.GetBoolSetting(Setting.kPulsarSettingHomeEnableGlobalSearch, ref enableGlobalSearch);
			if (enableGlobalSearch)
			{
				searchButton = new GlobalSearchBar(this);
			}

			topToolbarRow.Children.Add(searchButton,0,0);
			topToolbarRow.Children.Add(pickButton,1,0);


			BottomToolbar = new HomePageBottomToolbar(this);
			StackLayout mainSL = new StackLayout()
			{
				Orientation = StackOrientation.Vertical,
				Spacing = 0,

				Children = {
					// Status section
					topToolbarRow,
					
					// Normal cell buttons
					  new ScrollView() {
						  Content = TabGrid,
						  VerticalOptions = LayoutOptions.FillAndExpand,
						  AutomationId = "ScrollView_HomePageTabs"
					  },
					  BottomToolbar
				}
			};

			OnlineStatusButton = BottomToolbar.StatusButton;
			
			//BackgroundImage option
 
			RelativeLayout MasterLayout = new RelativeLayout()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Setting.Instance.MainBackgroundColor
			};
			
			// Unlike global search, the banner defaults to on.
			bool hasSyncProgressBanner = true;
			Setting.Instance.GetBoolSetting(Setting.kPulsarSettingEnableSyncInProgressBanner, ref hasSyncProgressBanner);

			if (hasSyncProgressBanner)
			{
				SyncProgressView = new SyncProgressView();
			}
			
			
			
			string imagePath = null;
			View background = Setting.Instance.GetHomePageBackgroundView(out imagePath);
			
			if (background != null)
			{
				// With a background image, both the background and the tab grid start hidden. The
				// grid is shown again after the image bounds lookup finishes, whether it succeeds
				// or throws.
				if (!string.IsNullOrWhiteSpace(imagePath))
				{
					background.IsVisible = false;
					TabGrid.IsVisible = false;
					Device.BeginInvokeOnMainThread(async () =>
					{
						try
						{
							var imageService = DependencyService.Get<IImageService>();
							var imageBounds = await imageService.GetImageBounds(imagePath);
						}
						catch (Exception e)
						{
							log.Error($"Error : {e}");
						}
						TabGrid.IsVisible = true;
					});

				}
				
				// Centres the background against the screen width. A screen 400 wide and a
				// background 500 wide give an x offset of -50.
				MasterLayout.Children.Add(background, Constraint.RelativeToParent((parent) => 
				{ 
					var offset = (App.ScreenWidth - background.Width ) / 2;
					return offset;
				}),
				Constraint.RelativeToParent((parent) => 
				{ 
					// The y constraint also reveals the background once it has a positive measured
					// width, posting the change back to the main thread.
					if (background.Width > 0)
					{
						Task.Run(() =>
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								background.IsVisible = true;
							});
						});
					}
					var offset = (App.ScreenHeight - background.Height ) / 2;
					return offset;
				}),
				Constraint.RelativeToParent((parent) => { return parent.Width; }),
				Constraint.RelativeToParent((parent) => { return parent.Height; }));
			}

         // mainSL is added after the background so it is drawn above it, and it fills the whole
         // parent.
         MasterLayout.Children.Add(mainSL,
	         Constraint.RelativeToParent((parent) => { return 0; }),
	         Constraint.RelativeToParent((parent) => { return 0; }),
	         Constraint.RelativeToParent((parent) => { return parent.Width; }),
	         Constraint.RelativeToParent((parent) => { return parent.Height; })
         );

         if (SyncProgressView != null) {
	         // The banner sits at three quarters of the parent's height, so a parent 800 high puts
	         // it at y = 600. Its height is null, so it keeps its own requested height.
	         MasterLayout.Children.Add(SyncProgressView,
		         Constraint.RelativeToParent((parent) => { return 0; }),
		         Constraint.RelativeToParent((parent) => { return parent.Height - parent.Height / 4; }),
		         Constraint.RelativeToParent((parent) => { return parent.Width; } ),
		         null);
         }

			PopupList = new PopupLayout()
			{
				Content = MasterLayout
			};

			Content = PopupList;

		}

		/// <summary>
		/// The finalizer passes false and Dispose passes true, so LUDisposableExtension can tell an
		/// explicit dispose from finalization.
		/// </summary>
		~HomePage()
		{
			LUDisposableExtension.Dispose(this, false);
		}

		public void Dispose()
		{
			LUDisposableExtension.Dispose(this, true);
		}

		public virtual void ManagedDispose()
		{
		}

		public bool IsDisposed { get; set; }
		public int RetainCount { get; set; }
		public LUDisposePool Pool { get; set; }

		/// <summary>
		/// Clears the grid and adds one single-row Grid per row of tabs. Each tab goes into row i /
		/// ncols at column i % ncols. With 7 tabs and 3 columns, tab 6 lands in row 2, column 0.
		/// Each tab's tabIndex is set here before its cell is built, because the cell's StyleId
		/// carries it.
		/// </summary>
		private void RegenerateTabGrid()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				var mainThreadGrid = TabGrid;
				lock (_tabListLock)
				{
					mainThreadGrid.Children.Clear();
					CalculateGridDimensions(out var ncols, out var nrows);
					var tabButtons = new Dictionary<TabItem, LUTabButton>(_tabList.Count);
					var i = 0;
					for (; i < _tabList.Count; i++)
					{
						var elt = _tabList[i];
						elt.tabIndex = i;
						LUTabButton tabButton;
						var cell = CreateCellFromTabItem(elt, out tabButton);
						tabButtons[elt] = tabButton;
						// With zero columns only the first button is created and recorded, and
						// nothing is added to the grid.
						if (ncols == 0)
						{
							break;
						}

						var row = i / ncols;
						var col = i % ncols;
						if (mainThreadGrid.Children.Count == row)
						{
							mainThreadGrid.Children.Add(new Grid()
								{
									HorizontalOptions = LayoutOptions.StartAndExpand,
									VerticalOptions = LayoutOptions.StartAndExpand,
									RowDefinitions =
									{
										new RowDefinition() {Height = new GridLength(1, GridUnitType.Auto)},
									},
									ColumnDefinitions =
									{
										new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Star)},
									},
									Padding = GRID_PADDING,
									Margin = 0,
									ColumnSpacing = 8
								}
							);
						}
						var gr = (Grid) mainThreadGrid.Children[row];
						gr.Children.Add(cell, col, 0);
					}

					// Pads the last row with empty BoxViews so it has as many columns as a full
					// row. With 7 tabs and 3 columns, i becomes 1 and fillers go into columns 1
					// and 2. When the count divides evenly, i is 0 and nothing is added.
					if (ncols > 0)
					{
						var row = i / ncols;
						i = i % ncols;
						if (i > 0)
						{
							var gr = (Grid) mainThreadGrid.Children[row];
							for (; i < ncols; i++)
							{
								gr.Children.Add(new BoxView(), i, 0); 
							}
						}
					}
					TabButtons = tabButtons;
				}
			});
		}

		/// <summary>
		/// Both StyleId forms end in "_" plus the tab index, which tabButton_Clicked parses back. A
		/// label "Accounts" at index 3 gives "Object_Accounts_3". The AutomationId drops the index
		/// when a label exists.
		/// </summary>
		private Layout CreateCellFromTabItem(TabItem ti, out LUTabButton tabButtonOut)
		{
			var testLabel = ti.testLabelText;
			var idx = ti.tabIndex;
			string baseId;
			if (testLabel == null)
			{
				baseId = $"Object_{idx}";
			}
			else
			{
				baseId = $"Object_{testLabel}_{idx}";
			}

			var autoId = testLabel == null ? baseId : $"Object_{testLabel}";
			var tabButton = new LUTabButton(ti)
			{
				StyleId = baseId,
				AutomationId = autoId
			};

			tabButton.Clicked += tabButton_Clicked;
			tabButtonOut = tabButton;
			// Registers the handler removal and the button itself with the page's disposables, so
			// rebuilt grids do not leave buttons subscribed.
			this.AddDisposable(()=>
				{
					tabButton.Clicked -= tabButton_Clicked;
				}
			);
			this.AddDisposable(tabButton);
			var stack = new StackLayout()
			{
				Children =
				{
					tabButton,
				},
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Center,
				Spacing = 8
			};

			Layout retval = stack;
			// The progress bar's StyleId is the notification prefix plus the document index.
			// tabButton_Clicked rebuilds the same string to find this bar.
			if (ti.contentDocumentIndex >= 0 && ti.IsDocument())
			{
				string DLstyleId = $"{Setting.NOTIF_DOC_DOWNLOAD_UPDATE}{ti.contentDocumentIndex}";
				var dlprogressBar = new ProgressBar()
				{
					WidthRequest = tabButton.Width,
					HeightRequest = 5,
					Progress = 0.0,
					IsVisible = false,
					StyleId = DLstyleId
				};
					
				stack.Children.Add(dlprogressBar);
			}
			
			// SyncBadge is overwritten for each "Documents" tab, so only the last one built stays
			// reachable for badge updates. The badge is offset by half the button width plus
			// GRID_PADDING.
			if (ti.sobjectType == "Documents")
			{
				//in base homepage, where you look at Documents with a badge (like Knowledge Docs) and turn it into a doc instead
				//here we need to add a badge saying how many we have to download
				SyncBadge = new LUButton()
				{
					ParentDisposable = this,
					Text = UserSession.DocsBadgeValue,
					AutomationId = "SyncBadge",
					FontSize = Setting.Instance.labelFontSize,
					Margin = 0,
					Padding = 4,
					InputTransparent = true,
					IsVisible = !String.IsNullOrWhiteSpace(UserSession.DocsBadgeValue),
					AndroidShrinkWrapHorizontal = true,
					AndroidShrinkWrapVertical = true,
					TextColor = Color.White,
					BackgroundColor = Color.Red,
					CornerRadius = 50

				};
					
				var dataSyncLayout = new RelativeLayout()
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Start,
				};

				dataSyncLayout.Children.Add(stack, Constraint.Constant(0), Constraint.Constant(0));
				dataSyncLayout.Children.Add(SyncBadge, Constraint.RelativeToView(stack, (parent, view) =>
				{
					return tabButton.Width / 2+ GRID_PADDING;
				}), Constraint.Constant(0));

				retval = dataSyncLayout;
			}
			
			return retval;
		}

		/// <summary>
		/// Leaves both outputs at 0 when fewer than one column fits. Otherwise rows are rounded up,
		/// so 7 tabs in 6 columns need 2 rows. The lock is re-entrant, so calling this from
		/// RegenerateTabGrid while it holds the lock does not block.
		/// </summary>
		protected void CalculateGridDimensions(out int numCols, out int numRows)
		{
			numRows = -1;
			numCols = -1;
			double width = App.ScreenWidth - GRID_PADDING * 2;
			numCols = (int)(width / (CELL_WIDTH + CELL_SPACING));
			if (numCols < 1)
			{
				numCols = 0;
				numRows = 0;
				return;
			}
			lock (_tabListLock)
			{
				numRows = (int) Math.Ceiling(_tabList.Count / (double)numCols);
			}
		}

		/// <summary>
		/// Compares the new list with the current one by count and then element by element using
		/// Equals. It replaces the list and queues a rebuild only when something differs. A null
		/// appName is passed straight to the view model.
		/// </summary>
		private void MaybeUpdateTabList( string appName = null)
		{

			lock (_tabListLock)
			{
				var newList = _viewModel.GetAppTabs(appName);

				var updateUI = false;
				if (newList.Count != _tabList.Count)
				{
					updateUI = true;
				}
				else
				{
					for (var i = 0; i < newList.Count; i++)
					{
						if (!_tabList[i].Equals(newList[i]))
						{
							updateUI = true;
							break;
						}
					}
				}

				if (updateUI)
				{
					_tabList = newList;
					RegenerateTabGrid();
				}
			}
		}

		/// <summary>
		/// Runs inside AcquireLockAsync and first checks access, which may log the user out and end
		/// the click. The tab index is taken from the text after the last "_" in the sender's
		/// StyleId.
		/// </summary>
		async void tabButton_Clicked(object sender, EventArgs e)
		{
			await this.AcquireLockAsync(async () =>
			{
				var loggedOut = await HomePageExtension.CheckAccessAndMaybeLogout(this);

				if (loggedOut)
				{
					return;
				}

				//find out what type of tab is this
				if (!string.IsNullOrEmpty(((ContentView) sender).StyleId))
				{
					var styleId = ((ContentView)sender).StyleId;
					var delimIndex = styleId.LastIndexOf('_');
					ErrorUtil.LUAssert(delimIndex>=0);
					var tabIndex = Convert.ToInt32(styleId.Substring(delimIndex+1));
					TabItem ti;
					lock (_tabListLock)
					{
						ti = _tabList[tabIndex];
					}

					// The button is disabled during the download. It is re-enabled on both the
					// failure path and the success path.
					if (ti.IsDocument())
					{
						LUTabButton button = (LUTabButton) sender;
						button.IsEnabled = false;

						ProgressBar progressBar = null;
						string DLstyleId = $"{Setting.NOTIF_DOC_DOWNLOAD_UPDATE}{ti.contentDocumentIndex}";
						if (button.Parent != null)
						{
							// The progress bar can only be found when the button's parent is the
							// StackLayout built in CreateCellFromTabItem.
							if (button.Parent is StackLayout stackLayout)
							{
								progressBar =
									(ProgressBar) ViewUtil.FindChildViewWithStyleId(stackLayout, DLstyleId);
								if (progressBar != null)
								{
									progressBar.IsVisible = true;
								}
								stackLayout.ForceLayout();
							}
						}
						
						// Shows the bar only for progress strictly between 0 and 1. For example,
						// 0.5 shows it and animates to half, while 1.0 hides it.
						Action<double> progressCallback = async pctdone =>
						{
							await Hlp.MainThreadActionAsync(async () => 
							{
								if (progressBar == null)
								{
									return;
								}
								progressBar.IsVisible = pctdone > 0 && pctdone < 1;
								await progressBar.ProgressTo(pctdone, 250, Easing.Linear);

							});
						};

						// The download runs off the main thread, and every view change inside it
						// is marshalled back through Hlp.MainThreadActionAsync.
						await Task.Run(async () =>
						{
							
							await Hlp.MainThreadActionAsync(() =>
							{
								if (progressBar != null)
								{
									progressBar.IsVisible = true;
								}
								button.AddActivityOverlay();
							});
							
							var page = await DocumentUtil.GetDocument(ti.contentDocumentIndex,
								progressCallback: progressCallback);

							await Hlp.MainThreadActionAsync(async () =>
							{
								// A null page means the download failed. The user sees an error
								// alert and the button is repainted.
								if (page == null)
								{
									if (progressBar != null)
									{
										progressBar.IsVisible = false;
									}
									button.IsEnabled = true;
									await DisplayAlert(global::Resources.AppResources.Error, global::Resources.AppResources.ErrorTabAction, global::Resources.AppResources.OK);
									button.UpdateViews();
								}
								else
								{
									if (progressBar != null)
									{
										progressBar.IsVisible = false;
									}
									button.IsEnabled = true;
									button.UpdateViews();
									await LUNavigation.PushAsync(page);
									
								}
							});
						});
						
						
					}
					else if (await HomePageExtension.NonDocumentTabSelected(this, ti))
					{
						return;
					}
					else
					{
						await DisplayAlert(global::Resources.AppResources.HomePage_tabButton_Clicked_Tab_Action_Unrecognized, global::Resources.AppResources.HomePage_tabButton_Clicked_This_tab_cannot_be_accessed_within_Pulsar_at_this_time, global::Resources.AppResources.OK);
					}
				}
				
			});

		}

		/// <summary>
		/// A finished sync can change the tabs and global actions, so the tab list and the
		/// toolbar's lightning button are refreshed along with the banner.
		/// </summary>
		private void SyncDoneHandler(object ignored)
		{
			RepaintSync();
			MaybeUpdateTabList();
			BottomToolbar.AddLightningButtonIfGlobalActionsExist();
		}
		
		private void SyncUpdateHandler(object ignored)
		{
			RepaintSync();
		}

		private void DocSyncFinishedHandler(object ignored)
		{
			// Reads SyncBadge into a local before the null check, then applies the badge text and
			// visibility from UserSession on the main thread.
			var badge = SyncBadge;
			if (badge != null)
			{
				Device.BeginInvokeOnMainThread(() => 
				{
						badge.Text = UserSession.DocsBadgeValue;
						SyncBadge.IsVisible = !String.IsNullOrWhiteSpace(UserSession.DocsBadgeValue);
				});
			}
		}

		/// <summary>
		/// Reads sync progress and pushes it into the banner on the main thread. It assumes the
		/// banner was created.
		/// </summary>
		private void RepaintSync()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				ErrorUtil.LUAssert(SyncProgressView != null);
				SFSubUtilLocator.SubUtil.GetSyncProgressInfo(out var isSyncInProgress, out var currPercDone, out var progressText,
					out var currOpPctDone);
				SyncProgressView.UpdateProgress(isSyncInProgress, currPercDone, progressText, currOpPctDone);
			});
		}

		/// <summary>
		/// When an app is picked, the callback shows its label in brackets on the picker button and
		/// reloads the tabs for that app name.
		/// </summary>
		private void _appPickerButton_Clicked(object sender, EventArgs e)
		{
			this.ShowAppsMenu((applabel, appname) => 
			{
				((LUButton) sender).Text = "[" + applabel + "]";
				MaybeUpdateTabList(appname);
			}
			);
		}
		
		/// <summary>
		/// TabButtons contains the mapping between image urls and the button view objects themselves, so we can trigger the repaint of this view.
		/// </summary>
		/// <param name="buttonKey"></param>
		public void ReloadTabImage(TabItem buttonKey)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				if (TabButtons.ContainsKey(buttonKey))
				{
					var displayButton = TabButtons[buttonKey];
					displayButton.UpdateViews();
				}
				TabGrid.IsVisible = true;
			});
		}

		//called when view is shown
		protected async override void OnAppearing()
		{
			base.OnAppearing();
			
			// The badge subscription comes before OnAppearingCommon, so the badge updates even
			// when that call returns false and the method stops early.
			this.Subscribe<UserSession>(Setting.NOTIF_DOC_BADGE_UPDATE, DocSyncFinishedHandler);
			DocSyncFinishedHandler(App.currentSession);
			
			var mustShowHome = await HomePageExtension.OnAppearingCommon(this);
            if (!mustShowHome)
            {
	            return;
            }
            //if there's a SyncProgressView, subscribe it to the changes
            if (SyncProgressView != null)
            {
	            this.Subscribe<UserSession>(Setting.NOTIF_SYNC_DONE, (ignored) => this.SyncDoneHandler(ignored));
	            this.Subscribe<UserSession>(Setting.NOTIF_SYNC_STARTED, (ignored) => this.SyncUpdateHandler(ignored));
	            this.Subscribe<UserSession>(Setting.NOTIF_SYNC_UPDATE, (ignored) => this.SyncUpdateHandler(ignored));
	            RepaintSync();
	           
            }
            MaybeUpdateTabList();
            return;

        }



		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			HomePageExtension.OnDisappearingCommon(this);
			this.UnsubscribeAll<UserSession>();
		}
		
		#region Event Handlers
		
		/// <summary>
		/// Size changes are passed to CoalesceOnSizeAllocated, which eventually calls
		/// OnSizeAllocatedCoalesced.
		/// </summary>
		protected override async void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			await this.CoalesceOnSizeAllocated(width, height);

		}

		/// <summary>
		/// Returning true marks the back press as handled, so the home page is not popped.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			base.OnBackButtonPressed();
			return true; 
		}
		public bool SizeChangeTimerActive { get; set; }
		/// <summary>
		/// The column count depends only on width, so width changes trigger the grid rebuild and
		/// height changes do not.
		/// </summary>
		public bool TriggerActionOnWidthChanged => true;
		public bool TriggerActionOnHeightChanged => false;
		public object SizeLock { get; set; }

		/// <summary>
		/// Rebuilds the grid for the new width and returns an already completed task.
		/// </summary>
		public Task OnSizeAllocatedCoalesced(int width, int height)
		{
			RegenerateTabGrid();
			return Task.FromResult(0);
		}

		/// <summary>
		/// Satisfies IPopupList by returning the page's own height.
		/// </summary>
		double IPopupList.Height
		{
			get
			{
				return this.Height;
			}
		}

		#endregion
        
	}
}
