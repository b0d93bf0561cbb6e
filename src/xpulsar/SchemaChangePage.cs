/*
 * A single shared page that shows a schema change title above a scrolling change log. Instance
 * creates the page on the main thread the first time and lets every caller await that creation.
 * The constructor only builds the views. DrawLayout places them into the base layout, and each
 * appearance reloads the log and scrolls to its end.
 */
using System;
using System.Threading.Tasks;
using Garnovia;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.UIHelpers;
using Autofac;
using xpulsar.Util;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Resources;

namespace xpulsar {
	public sealed class SchemaChangePage : LUContentPage {
		/// <summary>
		/// Marked volatile so a caller that skips the lock still sees a fully published page.
		/// </summary>
		private static volatile SchemaChangePage _instance;
		private static readonly object _instanceLock = new object();

		public static async Task<SchemaChangePage> Instance() {
			if (_instance == null) {
				TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
				// Checked again under the lock, and once more when the construction runs, so
				// concurrent first callers (the start notification and the first log line) all get
				// the one page.
				lock (_instanceLock) {
					if (_instance == null) {
						// Construction is posted to the main thread. The awaited task completes
						// only after it has run, so the returned instance is set by then.
						Device.BeginInvokeOnMainThread(() => {
							if (_instance == null)
								_instance = new SchemaChangePage();
							tcs.SetResult(true);
						});
					} else {
						tcs.SetResult(true);
					}
				}
				await tcs.Task;
			}
			return _instance;
		}

		private Xamarin.Forms.ContentView _titleContainer;
		private LongLabel _changeLogLabel;
		private Xamarin.Forms.ContentView _changeLogLabelContainer;
		private Xamarin.Forms.ScrollView _scrollView;

		SchemaChangePage() : base(showTopToolbar: false) {
			BackgroundColor = Xamarin.Forms.Color.Gray;

			var titleLabel = new LULabel() {
				Text = AppResources.SchemaChangeTitle1 + "\n\n" + AppResources.SchemaChangeTitle2,
				FontSize = Setting.Instance.titleFontSize,
				HorizontalTextAlignment = TextAlignment.Center,
				BackgroundColor = Color.Gray,
				TextColor = Xamarin.Forms.Color.White,
			};
			_titleContainer = new ContentView()
			{
				Content = titleLabel,
				Padding = new Thickness(10),
				BackgroundColor = Xamarin.Forms.Color.Gray
			};

			_changeLogLabel = new LongLabel() {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
				VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start,
				BackgroundColor = Color.Transparent,
				FontSize = 15,
				TextColor = Setting.Instance.MainTextColor,
			};
			_changeLogLabelContainer = new ContentView() {
				Content = _changeLogLabel,
				Padding = new Thickness(10),
				BackgroundColor = Color.Transparent
			};

			_scrollView = new ScrollView() {
				Content = _changeLogLabelContainer,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Setting.Instance.MainBackgroundColor,
			};
		}

		protected override async Task DrawLayout(bool startHidden = false) {
			// The base layout is drawn first, then the title and the scrolling log are appended to
			// MainLayout in that order.
			await base.DrawLayout(startHidden);
			MainLayout.Children.Add(_titleContainer);
			MainLayout.Children.Add(_scrollView);
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			RefreshChangeLog();
		}

		public void RefreshChangeLog() {
			// The log is read on the calling thread, and only the label update and the scroll go
			// to the main thread. Scrolling to End without animation shows the newest entries.
			var rtf = App.CurrentApp.ReadSchemaChangeLog();
			Device.BeginInvokeOnMainThread(async () => {
				_changeLogLabel.Text = rtf;
				await _scrollView.ScrollToAsync(_changeLogLabelContainer, ScrollToPosition.End, false);
			});
		}
	}
}
