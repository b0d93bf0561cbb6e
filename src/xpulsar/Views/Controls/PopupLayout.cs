/*
 * Hosts a main view inside a RelativeLayout and stacks overlays above it: a loader slot, plus one
 * slot shared by dialogs, menus and plain popups. Each overlay is added as a constrained child and
 * taken out again by Hide or FadeOut. Show with the loader type fills the loader slot and makes
 * the layout and content ignore input. Any other type first clears the shared slot, so a new popup
 * replaces the old one. ShowLoader, ShowDialog and ShowMenu build dimmed full-size wrappers and
 * pass them to Show, and OnSizeAllocated reruns RenderMenu when the orientation flips while a menu
 * is open.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;

namespace xpulsar.Views.Controls {
	public class PopupLayout : ContentView, ILockout {
		/// <summary>
		/// Only loader uses its own slot; none, menu and dialog all go through the shared popup
		/// slot.
		/// </summary>
		public enum PopupType {
			none = 0,
			loader = 1,
			menu = 2,
			dialog = 3
		}
		/// <summary>
		/// Main view drawn under every popup; null until Content is assigned.
		/// </summary>
		private View content = null;
		/// <summary>
		/// Shared popup slot; null means nothing is open, which is what IsPopupActive reports.
		/// </summary>
		private View popup = null;
		private RelativeLayout layout = null;
		/// <summary>
		/// Kept apart from popup so a loader can sit on top of an open dialog or menu.
		/// </summary>
		private View loaderPopup = null;
		/// <summary>
		/// Set to menu only by ShowMenu and reset to none whenever the shared slot is cleared;
		/// OnSizeAllocated reads it to decide whether to re-place the menu.
		/// </summary>
		private PopupType _popupType=PopupType.none;
		/// <summary>
		/// Null until the first size allocation, then true when width is less than height.
		/// </summary>
		private bool? _prevOrientation = null;
		private LULabel _loaderText = null;

		public enum PopupLocation {
			Top,
			Bottom
		}

		/// <summary>
		/// Set by a tap on the menu frame; while set, the next overlay tap only clears it instead
		/// of closing the menu.
		/// </summary>
		private bool _gestureStop=false;
		/// <summary>
		/// Both are kept so RenderMenu can place the same frame in the same overlay again after a
		/// rotation.
		/// </summary>
		private Frame _menuFrame = null;
		private RelativeLayout _menuOverlay = null;

		public RelativeLayout ContentLayout {
			get {
				return layout;
			}
			set {
				base.Content = value;
				layout = value;
			}
		}

		public PopupLayout() {
			base.Content = layout = new RelativeLayout();
		}

		/// <summary>
		/// Hides ContentView.Content: the view goes into the inner layout bound to this control's
		/// Bounds, replacing the previous view, so popups added later draw above it.
		/// </summary>
		public new View Content {
			get {
				return content;
			}
			set {
				if (content != null) {
					layout.Children.Remove(content);
				}
				content = value;
				layout.Children.Add(content, () => Bounds);
			}
		}

		public bool IsPopupActive {
			get { return popup != null; }
		}

		/// <summary>
		/// Phones get the full parent size; other idioms get 60 percent of each side.
		/// </summary>
		void GetRequestedDimensions(double parentW, double parentH, out double w, out double h) {
			if (Device.Idiom == TargetIdiom.Phone) {
				w = parentW;
				h = parentH;
				return;
			}
			w = 0.6 * parentW;
			h = 0.6 * parentH;
		}

		public void Show(View popupView, double parentW, double parentH) {
			double w;
			double h;
			GetRequestedDimensions(parentW, parentH, out w, out h);
			// The lambdas return the captured numbers and ignore the parent. On a tablet with
			// 1000x800, w=600 and h=480, so the popup sits at x=200, y=160; a later resize does
			// not move it.
			Show(popupView,
			     Constraint.RelativeToParent(p => {
			              double a = (parentW - w) / 2;
			              return a;
			          }),
			     Constraint.RelativeToParent(p => {
			              double a = (parentH - h) / 2;
			              return a;
			          }),
			     Constraint.RelativeToParent(p => w),
			     Constraint.RelativeToParent(p => h));
		}

		public void Show(View popupView, Constraint xConstraint, Constraint yConstraint,
		                 Constraint widthConstraint = null, Constraint heightConstraint = null, PopupType type = PopupType.none, bool forceParentRefresh = false) {
			// The loader path replaces only an existing loader and leaves the shared popup in
			// place.
			if (type == PopupType.loader) {
				Hide(type);
				loaderPopup = popupView;
				// Input is blocked while the loader shows. Hide(loader), or hiding or fading the
				// non-loader popup, turns it back on.
				layout.InputTransparent = true;
				content.InputTransparent = true;
				layout.Children.Add(loaderPopup, xConstraint, yConstraint, widthConstraint, heightConstraint);

				// ForceLayout makes the layout evaluate the new child's constraints right away.
				layout.ForceLayout();

				return;
			}


			// Clearing first keeps at most one view in the shared slot.
			Hide(type, forceParentRefresh);

			popup = popupView;
			layout.Children.Add(popup, xConstraint, yConstraint,
			                    widthConstraint, heightConstraint);
			layout.ForceLayout();
		}

		public void Hide(PopupType type = PopupType.none, bool hackishlyRedrawParentPage=false) {
			Page parentPage = null;
			// Walks up from the layout to the nearest page of the type matching the UI mode; if
			// none is found, no refresh happens.
			if (hackishlyRedrawParentPage) {
				Element parent = layout;
				while (parent != null) {
					if (Util.ViewUtil.UseNewUI) {
						if (parent is SObjectPage) {
							parentPage = parent as Page;
							break;
						}
					}
					else if (parent is LUContentPage) {
						parentPage = parent as LUContentPage;
						break;
					}
					parent = parent.Parent;
				}
			}

			// A loader hide touches only the loader slot and gives input back; the shared popup
			// stays.
			if (type == PopupType.loader) {
				if (loaderPopup != null) {
					layout.Children.Remove(loaderPopup);
					loaderPopup = null;
					layout.InputTransparent = false;
					if (content != null) {
						content.InputTransparent = false;
					}
				}
			}
			else {
				if (popup != null) {
					layout.Children.Remove(popup);
					popup = null;
					_popupType = PopupType.none;
				}
				layout.InputTransparent = false;
				if (content != null) {
					content.InputTransparent = false;
				}
			}

			if (parentPage != null) {
				if (Util.ViewUtil.UseNewUI) {
					var newUI = parentPage as SObjectPage;
					newUI.RefreshRelatedList();
					return;
				}
				// The returned task is discarded, so Hide returns before the redraw completes.
				_ = ((LUContentPage)parentPage).ForceDrawLayout();
			}
		}

		/// <summary>
		/// Removes the view at once and returns an already completed task; no animation runs.
		/// Unlike Hide, it never refreshes the parent page.
		/// </summary>
		public Task FadeOut(PopupType type =PopupType.none) {
			if (type == PopupType.loader) {
				if (loaderPopup != null) {
					layout.Children.Remove(loaderPopup);
					loaderPopup = null;
				}
			}
			else {
				if (popup != null) {
					layout.Children.Remove(popup);
					popup = null;
					_popupType = PopupType.none;
				}
				layout.InputTransparent = false;
				if (content != null) {
					content.InputTransparent = false;
				}
			}


			return Task.FromResult(0);
		}

		protected override void OnSizeAllocated(double width, double height) {
			base.OnSizeAllocated(width, height);
			// Only a change between portrait and landscape re-places the menu, not every size
			// change.
			bool _isPortrait = width < height;
			if (_prevOrientation == null || _prevOrientation.Value != _isPortrait) {
				_prevOrientation = _isPortrait;
				if (popup != null) {
					switch (_popupType) {
					case PopupType.menu:
						RenderMenu();
						break;
					}
				}
			}
		}

		/// <summary>
		/// The dialog frame is inset 15 on each side using this control's size: with Width 400 it
		/// is 370 wide at x=15.
		/// </summary>
		public Task ShowDialog(DialogContentView view, bool forceParentRefresh) {
			var wrapper = new RelativeLayout { BackgroundColor = Color.FromRgba(0, 0, 0, 0.4) };
			view.Popup = this;
			int offsetX = 15;
			int offsetY = 15;
			var frame = new Frame { Content = view, BackgroundColor = Cst.COLOR_PAGE_BG, Padding = new Thickness(0) };
			wrapper.Children.Add(frame,
						Constraint.Constant(offsetX),
						Constraint.Constant(offsetY),
						Constraint.RelativeToParent(p => {
										   return Width - offsetX * 2;
									   }),
                                       Constraint.RelativeToParent(p => { return Height - offsetY * 2; })
						     );
			
			Show(wrapper, Constraint.Constant(0.0), Constraint.Constant(0.0),
			     Constraint.RelativeToParent(parent => { return parent.Width; }),
			     Constraint.RelativeToParent(parent => {
			                                 return parent.Height;
			                             }), PopupType.none, forceParentRefresh);
			return Task.FromResult(0);
		}

		public async Task ShowLoader(string text="Loading...") {
			// Yields so the rest runs as a later continuation rather than inside the caller's
			// synchronous part.
			await Task.Yield();

			if(_loaderText==null) {
				_loaderText=new LULabel {
						Text=text,
						TextColor = Color.White,
						HorizontalOptions = LayoutOptions.CenterAndExpand,
						VerticalTextAlignment = TextAlignment.Center
					};
			}
			// With a loader already showing, only its text changes and no second overlay is added.
			if(loaderPopup!=null) {
				_loaderText.Text = text;
				return;
			}

			RelativeLayout wrapper = new RelativeLayout { BackgroundColor = Color.FromRgba(0, 0, 0, 0.4) };

			_loaderText = new LULabel {
						Text = text,
						TextColor = Color.White,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
						VerticalTextAlignment=TextAlignment.Center
			};
			var indicator = new ActivityIndicator {
						IsRunning=true,
						HorizontalOptions=LayoutOptions.Start,
						WidthRequest=25,
						HeightRequest=25
			};
			var stack = new StackLayout	{
						HorizontalOptions=LayoutOptions.FillAndExpand,
						Orientation=StackOrientation.Horizontal,
						Spacing=10,
						Children = {
										indicator,
										_loaderText
									}
									};

			var frame = new Frame	{
						Content = stack,
						BackgroundColor = Color.Black
					};
			// No height constraint, so the frame takes its own requested height; with Height 800
			// its top is at 680, spanning Width-30 from x=15.
			wrapper.Children.Add(frame,
						Constraint.Constant(15),
						Constraint.RelativeToParent(p => Height - 120),
						Constraint.RelativeToParent(p => Width - 30)
						     );
			Show(wrapper, Constraint.Constant(0.0), Constraint.Constant(0.0),
			     Constraint.RelativeToParent(parent => { return parent.Width; }),
			     Constraint.RelativeToParent(parent => {
			                                 return parent.Height;
			                             }), PopupType.loader);
		}

		public void HideLoader() {
			Hide(PopupType.loader);
		}

		/// <summary>
		/// Builds a title bar (with a back icon only when backAction is given) over a scrolling
		/// view in a white frame, inside a dimmed overlay that closes on tap.
		/// </summary>
		public Task ShowMenu(View view, string title, Action backAction=null) {
			_popupType = PopupType.menu;

			var lStackTitle = new LULabel {
											Text = title,
											FontSize = 20,
											HorizontalOptions = LayoutOptions.StartAndExpand,
											HorizontalTextAlignment=TextAlignment.Center,
											VerticalTextAlignment = TextAlignment.Center,
											TextColor = Color.White,
											LineBreakMode = LineBreakMode.TailTruncation,
										};

			var img = new Image {
									Source = "header_back.png",
									WidthRequest = 25,
									HeightRequest = 25,
									Aspect = Aspect.AspectFit,
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Start,
									IsVisible = false
								};
			
			var stack1Title = new StackLayout {
												Orientation = StackOrientation.Horizontal,
												VerticalOptions = LayoutOptions.Start,
												BackgroundColor = Color.FromHex("2367AC"),
												Padding = new Thickness(15,10)
											   };

			if (backAction != null) {
				img.IsVisible = true;
				img.GestureRecognizers.Add(new TapGestureRecognizer {
								Command = new Command(() => backAction())
							});
				stack1Title.Children.Add(img);
			}
			stack1Title.Children.Add(lStackTitle);

			var stack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				Children = {
							stack1Title,
							new cHorizontalLine(),
							new ScrollView {
								Content = view,
								VerticalOptions = LayoutOptions.FillAndExpand,
								HorizontalOptions = LayoutOptions.FillAndExpand
							}
				}
			};

			_menuFrame = new Frame {
							HasShadow = true,
							Content = stack, 
							BackgroundColor=Color.White,
							Padding=new Thickness(0)
			};
			_menuOverlay = new RelativeLayout {
						BackgroundColor = Color.FromRgba(0,0,0,0.4)
			};

			// Closing goes through FadeOut, which clears the shared slot and restores input.
			_menuOverlay.GestureRecognizers.Add(new TapGestureRecognizer {
						Command=new Command( async ()=>{
									if(!_gestureStop) {
										await FadeOut();
									}
									else {
										_gestureStop=false;
									}
								})
								});
			_menuFrame.GestureRecognizers.Add(new TapGestureRecognizer {
						Command = new Command(()=>_gestureStop=true)
								});
			// Must run before Show so the frame is already placed in the overlay when the overlay
			// is added.
			RenderMenu();
			
			Show(_menuOverlay, Constraint.Constant(0.0), Constraint.Constant(0.0),
			     Constraint.RelativeToParent(parent => { return parent.Width; }),
			     Constraint.RelativeToParent(parent => { return parent.Height; }), PopupType.none, false);
			return Task.FromResult(0);
		}

		/// <summary>
		/// When the fixed 500x350 menu does not fit with its margins, it takes the right half in
		/// landscape or the bottom half in portrait. Otherwise it is anchored near the bottom-right
		/// corner.
		/// </summary>
		void RenderMenu() {
			
			int edgeOffset = 50;
			int offsetX = 3;
			int offsetY = 55;
			int menuW = 500;
			int menuH = 350;
			Hlp.Log("W:" + Width.ToString() + " H:" + Height.ToString());
			Constraint x, y, w, h;
			// Fits only if Width is at least 553 and Height at least 405. At 400x700 portrait this
			// gives x=20, y=350, w=360, h=340.
			if (Width < menuW + offsetX + edgeOffset || Height < menuH + offsetY + edgeOffset) {
				if (Width > Height) {
					Hlp.Log("Land");
					x = Constraint.RelativeToParent(p => Width / 2);
					y = Constraint.Constant(10);
					w = Constraint.RelativeToParent(p => (Width / 2)-10);
					h = Constraint.RelativeToParent(p => Height - 20);
				}
				else {
					Hlp.Log("Port");
					x = Constraint.Constant(20);
					y = Constraint.RelativeToParent(p => Height / 2);
					w = Constraint.RelativeToParent(p => Width - 40);
					h = Constraint.RelativeToParent(p => (Height / 2) - 10);
				}
			}
			else {
				// At 1024x768 this gives x=521, y=363, w=497, h=350.
				x = Constraint.RelativeToParent(p => Width - menuW - offsetX);
				y = Constraint.RelativeToParent(p => Height - menuH - offsetY);
				w = Constraint.Constant(menuW - offsetX);
				h = Constraint.Constant(menuH);
			}
			// Clearing first lets repeated calls replace the constraints instead of adding the
			// frame twice.
			_menuOverlay.Children.Clear();
			_menuOverlay.Children.Add(_menuFrame, x, y, w, h);
		}
	}
}
